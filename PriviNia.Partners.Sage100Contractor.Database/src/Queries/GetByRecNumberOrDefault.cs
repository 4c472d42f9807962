/*
 * Builds the select statement for T, narrowed to rows whose recnum equals the given int, which is
 * sent as the @recnum parameter. Query returns the first matching row, or default, such as null
 * for a class, when none matches.
 */
using PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers.DbInteractionInterfaces;
using PriviNia.Partners.Sage100Contractor.Database.TransactionScripts;
using System.Collections.Generic;

namespace PriviNia.Partners.Sage100Contractor.Database.Queries
{
    public class GetByRecNumberOrDefault<T> : IQuery<T>
    {
        private int Recnum { get; }

        public GetByRecNumberOrDefault(int recnum)
        {
            Recnum = recnum;
        }

        public SqlQuery<T> GetQuery()
        {
            return new SqlQuery<T>(
                $"{DatabaseGateway.GetSelectQueryFor(typeof(T))} where recnum = @recnum",
                new Dictionary<string, object>
                {
                    { "recnum", Recnum }
                }
            );
        }

    }
}
