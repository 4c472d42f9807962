/*
 * Wraps the select statement that DatabaseGateway builds for T, with no parameters, so Query on
 * this object returns every row as a List<T>.
 */
using PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers.DbInteractionInterfaces;
using System.Collections.Generic;
using PriviNia.Partners.Sage100Contractor.Database.TransactionScripts;

namespace PriviNia.Partners.Sage100Contractor.Database.Queries
{
    public class GetAll<T> : IQuery<IEnumerable<T>>
    {
        public SqlQuery<IEnumerable<T>> GetQuery()
        {
            return new SqlQuery<IEnumerable<T>>(DatabaseGateway.GetSelectQueryFor(typeof(T)));
        }

    }
}
