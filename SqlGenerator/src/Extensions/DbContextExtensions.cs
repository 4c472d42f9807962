/*
 * Entity Framework DbContext helpers that read mapped table names and schemas through the metadata
 * extension's Db(type) call, and look up entities by key values through the context's sets.
 */
using System;
using System.Data.Entity;
using System.Threading.Tasks;
using EntityFramework.Metadata.Extensions;

namespace SqlGenerator.Extensions
{
    public static class DbContextExtensions
    {
        public static string TableName<T>(this DbContext context)
        {
            return TableName(context, typeof(T));
        }

        /// <summary>
        /// TableName&lt;T&gt; forwards here; the name is read from the object Db(type) returns, not
        /// built from the type.
        /// </summary>
        public static string TableName(this DbContext context, Type type)
        {
            return context.Db(type)
                          .TableName;
        }

        public static string Schema(this DbContext context, Type type)
        {
            return context.Db(type)
                          .Schema;
        }

        public static object Find(this DbContext context, Type type, params object[] keyValues)
        {
            return context.Set(type).Find(keyValues);
        }

        /// <summary>
        /// Key values go to DbSet.Find in the entity's key order; the null check throws
        /// ArgumentOutOfRangeException naming the context.
        /// </summary>
        public static T Find<T>(this DbContext context, params object[] keyValues) where T : class
        {
            var set = context.Set<T>();
            if (set == null)
            {
                throw new ArgumentOutOfRangeException(nameof(context), "Context doesn't contain a DbSet with type ");
            }

            return set.Find(keyValues);
        }

        /// <summary>
        /// Returns the set's task without awaiting it, so lookup errors surface when the caller
        /// awaits.
        /// </summary>
        public static Task<T> FindAsync<T>(this DbContext context, params object[] keyValues) where T : class
        {
            var set = context.Set<T>();
            if (set == null)
            {
                throw new ArgumentOutOfRangeException(nameof(context), "Context doesn't contain a DbSet with type ");
            }

            return set.FindAsync(keyValues);
        }
    }
}
