using System;
using System.Data.Entity;
using System.Linq;

namespace PriviNia.Partners.SeltaZa
{
    internal static class DbContextExtensions
    {
        /// <summary>
        /// The DbSet of an entity type known only at run time, as the IQueryable of that type
        /// (DbSet&lt;T&gt;), so typed Queryable methods can be invoked on it.
        /// </summary>
        public static IQueryable GenericTypedSet(this DbContext context, Type entityType)
        {
            return (IQueryable)typeof(DbContext).GetMethod(nameof(DbContext.Set), Type.EmptyTypes)
                .MakeGenericMethod(entityType)
                .Invoke(context, null);
        }
    }
}
