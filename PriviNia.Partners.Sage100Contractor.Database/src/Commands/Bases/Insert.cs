/*
 * Builds an INSERT for model type T: the SQL text is the first item of the tuple the gateway
 * generates, and the parameters come from merging the stored object with null, since an insert has
 * no filter.
 */
using PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers.DbInteractionInterfaces;
using PriviNia.Partners.Sage100Contractor.Database.TransactionScripts;

namespace PriviNia.Partners.Sage100Contractor.Database.Commands.Bases
{
    public abstract class Insert<T> : ICommand
    {
        private object Parameters { get; }

        protected Insert(object parameters)
        {
            Parameters = parameters;
        }

        public SqlQuery GetQuery()
        {
            var sql = DatabaseGateway.GenerateInsertSqlFor<T>(Parameters).Item1;
            var parameters = DatabaseGateway.Merge(Parameters, null);
            return new SqlQuery(sql, parameters);
        }
    }
}
