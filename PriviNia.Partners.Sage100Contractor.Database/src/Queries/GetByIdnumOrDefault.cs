/*
 * Builds the select statement for T, narrowed by a where clause on _idnum. The stored Guid is
 * passed as a parameter rather than written into the SQL text. Query returns the first match, or
 * default when no row has that Guid.
 */
using PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers.DbInteractionInterfaces;
using System;
using PriviNia.Partners.Sage100Contractor.Database.TransactionScripts;
using System.Collections.Generic;

namespace PriviNia.Partners.Sage100Contractor.Database.Queries
{
    public class GetByIdnumOrDefault<T> : IQuery<T>
    {
        private Guid Guid { get; }

        public GetByIdnumOrDefault(Guid guid)
        {
            Guid = guid;
        }

        public SqlQuery<T> GetQuery()
        {
            return new SqlQuery<T>(
                $"{DatabaseGateway.GetSelectQueryFor(typeof(T))} where _idnum = @_idnum",
                new Dictionary<string, object> {
                    { "_idnum", Guid }
                }
            );
        }

    }
}
