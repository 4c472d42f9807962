// Stand-in for EntityFramework.Extended's BatchExtensions (namespace EntityFramework.Extensions),
// which no registry serves. Update sets the members named in a "new T { ... }" expression on every
// row that the query selects and saves them through the query's own ObjectContext.
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace EntityFramework.Extensions
{
    public static class BatchExtensions
    {
        /// <summary>
        /// Updates the rows of the query with the member assignments of updateExpression
        /// (for example q => new T { Download = false }); returns the number of rows updated.
        /// </summary>
        public static int Update<TEntity>(this IQueryable<TEntity> source, Expression<Func<TEntity, TEntity>> updateExpression)
            where TEntity : class
        {
            if (!(updateExpression.Body is MemberInitExpression init))
            {
                throw new ArgumentException("The update expression must be of the form x => new T { Member = value, ... }.", nameof(updateExpression));
            }

            var assignments = init.Bindings.Cast<MemberAssignment>()
                .Select(b => new
                {
                    Property = (PropertyInfo)b.Member,
                    Value = Expression.Lambda<Func<TEntity, object>>(Expression.Convert(b.Expression, typeof(object)), updateExpression.Parameters).Compile()
                })
                .ToList();

            var objectQuery = ToObjectQuery(source);
            List<TEntity> rows = objectQuery.ToList();
            foreach (var row in rows)
            {
                foreach (var assignment in assignments)
                {
                    assignment.Property.SetValue(row, assignment.Value(row));
                }
            }

            objectQuery.Context.SaveChanges();
            return rows.Count;
        }

        /// <summary>
        /// The ObjectQuery behind a DbSet/DbQuery (its internal query holds it), or the query itself.
        /// </summary>
        private static ObjectQuery<TEntity> ToObjectQuery<TEntity>(IQueryable<TEntity> source)
        {
            if (source is ObjectQuery<TEntity> objectQuery)
            {
                return objectQuery;
            }

            const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
            var internalQuery = source.GetType().GetProperty("InternalQuery", flags)?.GetValue(source);
            var inner = internalQuery?.GetType().GetProperty("ObjectQuery", flags)?.GetValue(internalQuery) as ObjectQuery<TEntity>;
            return inner ?? throw new ArgumentException("The query is not an Entity Framework query.", nameof(source));
        }
    }
}
