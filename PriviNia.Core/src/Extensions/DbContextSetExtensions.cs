using System.Data.Entity;
using System.Linq;

namespace PriviNia.Core.Extensions
{
    /// <summary>
    /// Finds a context's set by the name of its entity type, as object processors receive it.
    /// </summary>
    public static class DbContextSetExtensions
    {
        /// <summary>
        /// The set of the context's DbSet type whose class name is entityTypeName (for example
        /// "Client"); throws when no set, or more than one, has that name.
        /// </summary>
        public static DbSet Set(this DbContext context, string entityTypeName)
        {
            return context.Set(context.GetDbSetTypes().Single(t => t.Name == entityTypeName));
        }
    }
}
