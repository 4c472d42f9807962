/*
 * Fills an items attribute with the sorted CLR type names of every system object info that is not
 * flagged as conformed.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using System.Linq;

namespace PriviNia.Core.ApiSystemModels
{
    public class NonConformedTypeListAttribute : ItemsAttribute
    {
        public NonConformedTypeListAttribute() : base()
        {
            // The query runs, through ToArray, each time the attribute is constructed, which
            // happens whenever reflection reads the attribute.
            var dbContext = new AccountDbContext();
            this.AvailableItems = dbContext.SystemObjectInfos
                .Where(s => !s.IsConformedType)
                .OrderBy(s=>s.ClrTypeName).Select(s => s.ClrTypeName).ToArray();
        }
    }
}
