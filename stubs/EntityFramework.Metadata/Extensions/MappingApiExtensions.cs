// Stand-in for the EF6 mapping-metadata library (namespace EntityFramework.Metadata.Extensions),
// which no registry serves: the DbContext extensions that hand out an entity's mapping.
using System;
using System.Data.Entity;

namespace EntityFramework.Metadata.Extensions
{
    public static class MappingApiExtensions
    {
        /// <summary>The table and column mapping of the entity type; throws for an unmapped type.</summary>
        public static IEntityMap Db(this DbContext context, Type type)
        {
            return EntityMapReader.Read<object>(context, type);
        }

        public static IEntityMap<TEntity> Db<TEntity>(this DbContext context)
        {
            return EntityMapReader.Read<TEntity>(context, typeof(TEntity));
        }
    }
}
