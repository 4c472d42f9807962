/*
 * Builds an UPDATE for model type T from two objects kept until GetQuery runs: one gives the
 * columns to set, the other the columns that pick rows. The gateway generates the SQL from both
 * and merges them into one parameter dictionary.
 */
using PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers.DbInteractionInterfaces;
using PriviNia.Partners.Sage100Contractor.Database.TransactionScripts;

namespace PriviNia.Partners.Sage100Contractor.Database.Commands.Bases
{
    public abstract class Update<T> : ICommand
    {
        private object UpdateColumns { get; }
        private object FilterColumns { get; }

        protected Update(object updateColumns, object filterColumns)
        {
            UpdateColumns = updateColumns;
            FilterColumns = filterColumns;
        }

        public SqlQuery GetQuery()
        {
            var sql = DatabaseGateway.GenerateUpdateSqlFor<T>(UpdateColumns, FilterColumns).Item1;
            var parameters = DatabaseGateway.Merge(UpdateColumns, FilterColumns);
            return new SqlQuery(sql, parameters);
        }
    }
}
