using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Linq;

namespace PriviNia.Core
{
    /// <summary>
    /// Finds the EF context that maps an entity type, and the entity types a context maps.
    /// </summary>
    public static class DbContextExtensions
    {
        /// <summary>
        /// A new instance of the context that has a DbSet of the entity type: the account
        /// (conformed) database for its own types, else the context in the entity's assembly. That
        /// context needs a public parameterless constructor.
        /// </summary>
        public static DbContext GetContextForType(this Type entityType)
        {
            // An EF proxy type stands for its entity type.
            entityType = ObjectContext.GetObjectType(entityType) ?? entityType;
            if (typeof(AccountDbContext).GetDbSetTypes().Contains(entityType))
            {
                return new AccountDbContext();
            }

            var contextType = entityType.Assembly.GetTypes()
                .FirstOrDefault(t => typeof(DbContext).IsAssignableFrom(t) && !t.IsAbstract
                                     && t.GetConstructor(Type.EmptyTypes) != null
                                     && t.GetDbSetTypes().Contains(entityType));
            if (contextType == null)
            {
                throw new InvalidOperationException($"No DbContext with a DbSet of {entityType.FullName} was found in {entityType.Assembly.GetName().Name}.");
            }

            return (DbContext) Activator.CreateInstance(contextType);
        }

        /// <summary>
        /// The entity types of the context type's DbSet properties.
        /// </summary>
        public static IEnumerable<Type> GetDbSetTypes(this Type contextType)
        {
            return contextType.GetProperties()
                .Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(DbSet<>))
                .Select(p => p.PropertyType.GetGenericArguments()[0])
                .Distinct();
        }

        /// <summary>
        /// The entity of that type with these key values, or null.
        /// </summary>
        public static object Find(this DbContext context, Type type, params object[] keyValues)
        {
            return context.Set(type).Find(keyValues);
        }

        public static IEnumerable<Type> GetDbSetTypes(this DbContext context)
        {
            return context.GetType().GetDbSetTypes();
        }
    }
}
