/*
 * Binds the generic insert command to the LedgerTransaction model, passing constructor parameters
 * unchanged to the base.
 */
using PriviNia.Partners.Sage100Contractor.Database.Commands.Bases;

namespace PriviNia.Partners.Sage100Contractor.Database.Commands
{
    public class InsertLedgerTransaction : Insert<DatabaseModels.LedgerTransaction>
    {
        public InsertLedgerTransaction(object parameters) : base(parameters)
        {
        }
    }
}
