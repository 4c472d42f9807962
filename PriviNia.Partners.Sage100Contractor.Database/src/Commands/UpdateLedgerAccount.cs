/*
 * Binds the generic update command to the LedgerAccount model, passing both column objects to the
 * base in order.
 */
using PriviNia.Partners.Sage100Contractor.Database.Commands.Bases;

namespace PriviNia.Partners.Sage100Contractor.Database.Commands
{
    public class UpdateLedgerAccount : Update<DatabaseModels.LedgerAccount>
    {
        public UpdateLedgerAccount(object updateColumns, object filterColumns) : base(updateColumns, filterColumns)
        {
        }
    }
}
