/*
 * Maps Sage 100 Contractor cost codes onto conformed CostCode rows for one service and
 * organization. The base definition is applied first. ObjectRef then acts as the business key and
 * Desc is tracked for change. The cost code's division is resolved through a join to find its
 * conformed StandardCostCode.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;
using SqlGenerator;
using System.Linq.Expressions;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Conformed
{
    public class CostCodeToConformedCostCode : Sage100ContractorConformedRelationship<Models.CostCode, PriviNia.Core.ConformedDbModels.CostCode>
    {
        public CostCodeToConformedCostCode(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            base.DefineObjectRelationship();

            this.SourceField(a => a.ObjectRef)
                .IsEqualTo(b => b.Number)
                .IsUsedInChangeCompare()
                .IsPartOfBusinessKey();

            this.SourceField(a => a.Desc)
                .IsEqualTo(b => b.description)
                .IsUsedInChangeCompare()
                ;

            // Division rows are matched within the same organization by their service-side id
            // against CostDivisionRef_ServiceId. Because this is a left join, a cost code with no
            // matching division is not dropped by the join itself.
            var j = LeftJoin<Division>()
                .On(SourceTable, (division, costCode) => division.OrganizationId == costCode.OrganizationId && division.ServiceDbId == costCode.CostDivisionRef_ServiceId);


            // The division found above is resolved to its conformed StandardCostCode, which
            // DivisionToConformedStandardCostCode builds from divisions. That row's Id fills
            // StandardCostCode_Id and is compared for change.
            var x = ConformedTableFor<StandardCostCode>(j);
            SourceField(x, s => s.Id)
                .IsEqualTo(d => d.StandardCostCode_Id)
                .IsUsedInChangeCompare();
        }
    }
}
