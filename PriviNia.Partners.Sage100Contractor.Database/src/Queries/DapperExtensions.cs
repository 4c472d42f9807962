/*
 * Runs ICommand and IQuery<T> objects through Dapper on an IDbConnection. Each method takes the
 * object's SqlQuery and wraps its Parameters dictionary in DynamicParameters when that dictionary
 * is not null. It then passes the SQL, the parameters and the optional transaction to Dapper.
 * Query<T> picks its result shape from T: a generic enumerable yields a List of every row, and any
 * other type yields the first row or default.
 */
using Dapper;
using System;
using PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers.DbInteractionInterfaces;
using System.Data;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;

namespace PriviNia.Partners.Sage100Contractor.Database.Queries
{
    public static class DapperExtensions
    {
        public static int Execute(this IDbConnection conn, ICommand command, IDbTransaction transaction = null)
        {
            if (conn == null)
                throw new ArgumentNullException(nameof(conn));

            if (command == null)
                throw new ArgumentNullException(nameof(command));

            DynamicParameters dynamicParams = null;
            var sqlCommand = command.GetQuery();
            if (sqlCommand.Parameters != null)
            {
                dynamicParams = new DynamicParameters(sqlCommand.Parameters);
            }
            return conn.Execute(sqlCommand.Sql, dynamicParams, transaction);
        }

        public static T Query<T>(this IDbConnection conn, IQuery<T> query, IDbTransaction transaction = null)
        {
            if (conn == null)
                throw new ArgumentNullException(nameof(conn));

            if (query == null)
                throw new ArgumentNullException(nameof(query));

            DynamicParameters dynamicParams = null;
            var sqlQuery = query.GetQuery();
            if (sqlQuery.Parameters != null)
            {
                dynamicParams = new DynamicParameters(sqlQuery.Parameters);
            }

            // string is excluded because it implements IEnumerable<char> and would otherwise take
            // the list branch.
            if (typeof(T) != typeof(string) && ImplementsGenericIEnumerable(typeof(T)))
            {
                // T must have exactly one generic argument. IEnumerable<LedgerBalance> gives
                // LedgerBalance, while an array or a two-argument type makes Single throw.
                var enumberableType = typeof(T).GenericTypeArguments.Single();
                var result = conn.Query(enumberableType, sqlQuery.Sql, dynamicParams, transaction);
                var toListMethod = typeof(Enumerable).GetMethod(nameof(Enumerable.ToList)).MakeGenericMethod(new Type[] { enumberableType });
                // Dapper's untyped Query returns objects, so they are cast to the element type and
                // materialized by ToList. The resulting List is then cast to T.
                return (T)toListMethod.Invoke(null, new[] { ConvertList(result, enumberableType) });
            }

            // Only the first row is returned, and with no rows the result is default(T), such as
            // null for a class.
            return conn.Query<T>(sqlQuery.Sql, dynamicParams, transaction).FirstOrDefault();
        }

        public static object ConvertList(IEnumerable<object> value, Type type)
        {
            var convertMethod = typeof(Enumerable).GetMethod(nameof(Enumerable.Cast)).MakeGenericMethod(new Type[] { type });
            return convertMethod.Invoke(null, new[] { value });
        }

        public static bool ImplementsGenericIEnumerable(this Type type)
        {
            // The first test is needed because GetInterfaces on IEnumerable<X> itself does not
            // list IEnumerable<X>.
            return (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                || type.GetInterfaces().Any(intType => intType.IsGenericType && intType.GetGenericTypeDefinition() == typeof(IEnumerable<>));
        }
    }
}
