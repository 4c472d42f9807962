/*
 * Binds the generic update command to the ArInvoice model, passing both column objects to the base
 * in order.
 */
using PriviNia.Partners.Sage100Contractor.Database.Commands.Bases;

namespace PriviNia.Partners.Sage100Contractor.Database.Commands
{
    public class UpdateArInvoice : Update<DatabaseModels.ArInvoice>
    {
        public UpdateArInvoice(object updateColumns, object filterColumns) : base(updateColumns, filterColumns)
        {
        }
    }
}
