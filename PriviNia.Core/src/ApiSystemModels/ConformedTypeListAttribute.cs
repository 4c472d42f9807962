/*
 * Fills a selectable item list with the ClrTypeName of every SystemObjectInfos row flagged
 * IsConformedType, sorted, and read from the account database at construction.
 */
using System.Data.Entity;
using System.Linq;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Core.ApiSystemModels
{
    public class ConformedTypeListAttribute : ItemsAttribute
    {
        public ConformedTypeListAttribute()
        {
            var db = new AccountDbContext();
            AvailableItems = db.SystemObjectInfos.Where(s => s.IsConformedType).Select(s => s.ClrTypeName).OrderBy(s => s).ToArray();
        }
    }
}
