/*
 * Passes the caller's SQL through unchanged, with no parameters. The string must therefore be a
 * complete statement whose column names match T's properties for Dapper to fill them.
 */
using PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers.DbInteractionInterfaces;
using System.Collections.Generic;
using PriviNia.Partners.Sage100Contractor.Database.TransactionScripts;

namespace PriviNia.Partners.Sage100Contractor.Database.Queries
{
    public class GetManyWithQueryString<T> : IQuery<IEnumerable<T>>
    {
        private string QueryString { get; }

        public GetManyWithQueryString(string queryString)
        {
            QueryString = queryString;
        }

        public SqlQuery<IEnumerable<T>> GetQuery()
        {
            return new SqlQuery<IEnumerable<T>>(QueryString);
        }

    }
}
