/*
 * Adds a result-type tag T to SqlQuery with no new state. Both constructors forward to the base,
 * so the same blank-SQL check applies.
 */
using System.Collections.Generic;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers.DbInteractionInterfaces
{
    public class SqlQuery<T> : SqlQuery, IQuery<T>
    {
        public SqlQuery(string sql) : base(sql)
        {

        }

        public SqlQuery(string sql, IDictionary<string, object> parameters) : base(sql, parameters)
        {

        }

        public SqlQuery<T> GetQuery()
        {
            return this;
        }
    }
}
