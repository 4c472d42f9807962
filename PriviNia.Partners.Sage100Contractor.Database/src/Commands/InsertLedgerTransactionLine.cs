/*
 * Binds the generic insert command to the LedgerTransactionLine model, passing constructor
 * parameters unchanged to the base.
 */
using PriviNia.Partners.Sage100Contractor.Database.Commands.Bases;

namespace PriviNia.Partners.Sage100Contractor.Database.Commands
{
    public class InsertLedgerTransactionLine : Insert<DatabaseModels.LedgerTransactionLine>
    {
        public InsertLedgerTransactionLine(object parameters) : base(parameters)
        {
        }
    }
}
