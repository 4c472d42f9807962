/*
 * Binds the generic update command to the ArTransactionRecord model, passing both column objects
 * to the base in order.
 */
using PriviNia.Partners.Sage100Contractor.Database.Commands.Bases;

namespace PriviNia.Partners.Sage100Contractor.Database.Commands
{
    public class UpdateArTransactionRecord : Update<DatabaseModels.ArTransactionRecord>
    {
        public UpdateArTransactionRecord(object updateColumns, object filterColumns) : base(updateColumns, filterColumns)
        {
        }
    }
}
