/*
 * Describes one table column: its default, custom and current names, its description and key flag,
 * and its rename state. SchemaName yields RenamedName for renamed columns and Name otherwise.
 * MoveIfRenamed decides whether ReadJObject moves the column into custom fields.
 */
using System.Linq.Expressions;

namespace Velrilin.Attachments.Sage300.DataApi
{
    public class SageColumn
    {
        public string DefaultName { get; set; }
        public string CustomName { get; set; }
        public string RenamedName { get; internal set; }
        public bool MoveIfRenamed { get; set; } = true;
        public string SchemaName {
            get {
                if (IsRenamed)
                {
                    return RenamedName;
                }
                return Name;
            }
        }

        public string Description { get; set; }
        public string Name { get; set; }
        public bool IsKey { get; set; }
        public bool IsRenamed { get; set; }
    }
}
