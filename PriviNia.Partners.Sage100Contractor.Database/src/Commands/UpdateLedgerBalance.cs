/*
 * Binds the generic update command to the LedgerBalance model, passing both column objects to the
 * base in order.
 */
using PriviNia.Partners.Sage100Contractor.Database.Commands.Bases;

namespace PriviNia.Partners.Sage100Contractor.Database.Commands
{
    public class UpdateLedgerBalance : Update<DatabaseModels.LedgerBalance>
    {
        public UpdateLedgerBalance(object updateColumns, object filterColumns) : base(updateColumns, filterColumns)
        {
        }
    }
}
