/*
 * Fills a selectable item list with every SystemObjectInfos ClrTypeName, sorted alphabetically,
 * read from the account database when the attribute is constructed.
 */
using System.Data.Entity;
using System.Linq;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Core.ApiSystemModels
{
    public class AllTypeListAttribute : ItemsAttribute
    {
        public AllTypeListAttribute()
        {
            var db = new AccountDbContext();
            AvailableItems = db.SystemObjectInfos.Select(s => s.ClrTypeName).OrderBy(s => s).ToArray();
        }
    }
}
