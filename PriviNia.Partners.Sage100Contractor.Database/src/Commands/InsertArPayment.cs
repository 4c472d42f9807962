/*
 * Binds the generic insert command to the ArPayment model, passing constructor parameters
 * unchanged to the base.
 */
using PriviNia.Partners.Sage100Contractor.Database.Commands.Bases;

namespace PriviNia.Partners.Sage100Contractor.Database.Commands
{
    public class InsertArPayment : Insert<DatabaseModels.ArPayment>
    {
        public InsertArPayment(object parameters) : base(parameters)
        {
        }
    }
}
