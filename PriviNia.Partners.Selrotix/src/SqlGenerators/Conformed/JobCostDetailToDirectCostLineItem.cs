/*
 * Builds direct cost line items from job cost detail rows and links each one to the direct cost
 * built from the same detail, its conformed cost type and its conformed cost code. All pairings
 * are declared in the inserts-only override. There is no updates-only override, and
 * DefineObjectRelationship is empty.
 */
#region

using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;

#endregion

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class JobCostDetailToDirectCostLineItem : ViewpointTableRelationshipDefinitionBase<JobCostDetail, DirectCostLineItem>
    {
        public JobCostDetailToDirectCostLineItem(int serviceId, int organizationId, SyncOptions syncOptions,
            Core.AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions,
            conformedContext)
        {
        }

        public JobCostDetailToDirectCostLineItem(ISqlGeneratorExecutionContext executionContext,
            ITableProvider tableProvider, Core.AccountDbContext conformedContext, ViewpointContext sdbContext) : base(
            executionContext,
            tableProvider, conformedContext, sdbContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            
        }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            // The conformed direct cost for the same source row is an inner join, so a line item
            // can be built only once a direct cost exists for that detail.
            var directCostEntity = ConformedTableFor<DirectCost>(SourceTable, JoinType.Inner);
            SourceField(directCostEntity, x => x.Id).IsEqualTo(b => b.DirectCost_Id);

            // Cost type and job phase are resolved the same way. Each is an inner join to the
            // Selrotix row by organization and SdbId, followed by an inner join to its conformed
            // row, so a detail missing either one is skipped.
            var ctTable =
                InnerJoin<Models.CostType>().On<JobCostDetail>(SourceTable, (ct, estimate) =>
                    ct.OrganizationId == estimate.OrganizationId && ct.ServiceDbId == estimate.CostTypeSdbId);

            var ctConformed = ConformedTableFor<Core.ConformedDbModels.CostType>(ctTable, JoinType.Inner);

            SourceField(ctConformed, x => x.Id).IsEqualTo(b => b.CostType_Id);

            var jobPhaseTable =
                InnerJoin<JobPhase>().On<JobCostDetail>(SourceTable, (jp, estimate) =>
                    jp.OrganizationId == estimate.OrganizationId && jp.ServiceDbId == estimate.JobPhaseSdbId);

            var jpConformed = ConformedTableFor<Core.ConformedDbModels.CostCode>(jobPhaseTable, JoinType.Inner);

            SourceField(jpConformed, x => x.Id).IsEqualTo(b => b.CostCode_Id);

            
            SourceField(x => x.Description).IsEqualTo(b => b.Description);

            SourceField(x => x.ActualCost).IsEqualTo(b => b.Amount);
            // Quantity is ActualHours when Source is "PR Entry" and ActualUnits otherwise. This
            // tests Source, while the direct cost mapping tests JCTransType.
            DestinationField(b => b.Quantity,false).Case().When(SourceTable, sc => sc.Source=="PR Entry").Then(SourceTable, c => c.ActualHours).Else(SourceTable,c=>c.ActualUnits);
            SourceField(a => a.UM).IsEqualTo(b => b.UnitOfMeasure);
            SourceField(a => a.ActualUnitCost).IsEqualTo(b => b.UnitCost);

            base.DefineObjectRelationshipForInsertsOnly();
        }

    }
}
