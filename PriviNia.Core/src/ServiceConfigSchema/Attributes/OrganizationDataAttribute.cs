/*
 * Schema data attribute whose data is the list of every organization name, queried from a new
 * account database context on each call.
 */
using PriviNia.Core.ApiSystemModels;
using System.Linq;

namespace PriviNia.Core.ServiceConfigSchema.Attributes
{
    public class OrganizationDataAttribute : SchemaDataAttributeBase
    {
        public override object GetData()
        {
            return new AccountDbContext().Organization.Select(o => o.OrganizationName).ToList();
        }
    }
}
