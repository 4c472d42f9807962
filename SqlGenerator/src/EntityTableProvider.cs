/*
 * Resolves entity types to EntityTable instances by finding the one supplied DbContext that
 * declares a DbSet property for the type. Both GetTableInfo overloads share one alias dictionary
 * and counter. A type requested without an alias gets a short alias such as T1 the first time, and
 * the same alias on later calls to this provider. Context membership is decided purely by
 * reflecting over public DbSet<T> properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Data.Entity;
using SqlGenerator.Exceptions;
using SqlGenerator.Extensions;

namespace SqlGenerator
{
    public class EntityTableProvider : ITableProvider
    {
        #region Private Members

        /// <summary>
        /// Holds the default alias per entity type, filled the first time the type is requested
        /// without an explicit alias.
        /// </summary>
        private readonly Dictionary<Type, string> _defaultTableAlias = new Dictionary<Type, string>();
        /// <summary>
        /// Counts the default aliases handed out so far; it is incremented before use, so the first
        /// alias is T1.
        /// </summary>
        protected int TableAliasCount;

        #endregion

        public EntityTableProvider(params DbContext[] contexts)
        {
            if (contexts == null || !contexts.Any())
            {
                throw new ArgumentOutOfRangeException(nameof(contexts), "At least one context");
            }
            Contexts = contexts;
        }

        public DbContext[] Contexts { get; private set; }


        public virtual ITable GetTableInfo(Type entityType, string tableAlias = null)
        {
            var context = GetContextForType(entityType);
            // An explicit alias wins and leaves the dictionary and counter untouched. Otherwise,
            // requesting Order, then Customer, then Order yields T1, T2 and then T1 again.
            var table = tableAlias ?? (_defaultTableAlias.ContainsKey(entityType)
                ? _defaultTableAlias[entityType]
                : (_defaultTableAlias[entityType] = "T" + ++TableAliasCount));

            return new EntityTable(context, entityType, table);
        }

        public virtual ITable<TEntity> GetTableInfo<TEntity>(string tableAlias = null) where TEntity : class
        {
            var entityType = typeof(TEntity);
            var context = GetContextForType(entityType);
            var table = tableAlias ?? (_defaultTableAlias.ContainsKey(entityType)
                ? _defaultTableAlias[entityType]
                : (_defaultTableAlias[entityType] = "T" + ++TableAliasCount));

            return new EntityTable<TEntity>(context, table);
        }

        private DbContext GetContextForType(Type entityType)
        {
            // Types with no matching DbSet in any context are rejected first, then types declared
            // in more than one context, so Single below finds exactly one.
            if (Contexts.All(c => !SetExists(c, entityType)))
            {
                throw new NoContextForTypeException("Object type " + entityType.Name + " could not be found in any provided context.");
            }

            if (Contexts.Count(c=>SetExists(c, entityType)) > 1)
            {
                throw new MultipleContextsForTypeException("Object type " + entityType.Name + " found with sets in multiple contexts.");
            }

            return Contexts.Single(c => SetExists(c, entityType));
        }

        public static bool SetExists(DbContext context, Type entityType)
        {
            return DbSetProperty(context, entityType) != null;
        }

        public static PropertyInfo DbSetProperty(Type dbContextType, Type entityType)
        {
            if (!dbContextType.Is<DbContext>()) throw new ArgumentException("Specified type does not inherit from DbContext", nameof(dbContextType));

            // The type argument must equal entityType exactly, so a DbSet of a base or derived
            // type does not count; two matching properties on one context make SingleOrDefault
            // throw.
            return dbContextType.GetProperties(BindingFlags.Instance | BindingFlags.Public).SingleOrDefault(p => p.PropertyType.IsGenericType
                                                                                                    && p.PropertyType.GetGenericTypeDefinition() == typeof (DbSet<>)
                                                                                                    && p.PropertyType.GenericTypeArguments.First() == entityType);
        }

        public static PropertyInfo DbSetProperty(DbContext context, Type entityType)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            return DbSetProperty(context.GetType(), entityType);
        }
    }
}
