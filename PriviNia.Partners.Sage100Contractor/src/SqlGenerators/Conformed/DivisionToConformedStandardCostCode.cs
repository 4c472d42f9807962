/*
 * Turns source divisions into conformed StandardCostCode rows, keyed by ObjectRef with Desc
 * tracked for change. CostCodeToConformedCostCode later joins divisions back to these rows to fill
 * a cost code's StandardCostCode_Id.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;
using SqlGenerator;
using System.Linq.Expressions;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Conformed
{
    public class DivisionToConformedStandardCostCode : Sage100ContractorConformedRelationship<Division, StandardCostCode>
    {
        public DivisionToConformedStandardCostCode(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            base.DefineObjectRelationship();

            // The division's ObjectRef lands in Number and is what identifies the same division on
            // later runs. It is also compared, so it is both key and change field.
            this.SourceField(a => a.ObjectRef)
                .IsEqualTo(b => b.Number)
                .IsUsedInChangeCompare()
                .IsPartOfBusinessKey()
                ;


            this.SourceField(a => a.Desc)
                .IsEqualTo(b => b.Description)
                .IsUsedInChangeCompare()
                ;

        }
    }
}
