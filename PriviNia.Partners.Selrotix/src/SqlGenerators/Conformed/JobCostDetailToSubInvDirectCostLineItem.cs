/*
 * Maps Selrotix job cost detail rows to conformed direct cost line items, only in the inserts-only
 * definition. Each detail is tied to its subcontractor-invoice job cost header, its cost type and
 * its job phase. The conformed rows of these supply the direct cost, cost type and cost code ids.
 * Description, cost, units, unit of measure and unit cost copy across directly.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using SqlGenerator.FieldRelationships.Joins;
using System.Data.Entity;
using System.Linq.Expressions;
using System.Data.SqlClient;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;
using PriviNia.Core;
using PriviNia.Core.SqlGenerator;
using GnetLogger;
using JobCost = PriviNia.Partners.Selrotix.Models.JobCost;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class JobCostDetailToSubInvDirectCostLineItem : ViewpointTableRelationshipDefinitionBase<JobCostDetail, DirectCostLineItem>
    {
        public JobCostDetailToSubInvDirectCostLineItem(int serviceId, int organizationId, SyncOptions syncOptions, PriviNia.Core.AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {

        }

        public JobCostDetailToSubInvDirectCostLineItem(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, PriviNia.Core.AccountDbContext conformedContext, ViewpointContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
        {

        }

        /// <summary>
        /// Left empty, so no field is mapped outside the inserts-only definition.
        /// </summary>
        public override void DefineObjectRelationship()
        {
        }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            // These join columns are the grouping key JobCostGroupedHeaderCreation uses to build
            // JobCosts headers, so each detail finds the header made for its invoice. The
            // IsSubcontractorInvoice == true test keeps details under non-subcontractor headers
            // out.
            var jobCost = InnerJoin<JobCost>().On<JobCostDetail>(SourceTable, (jobCost, jobCostDetail) =>
                jobCost.OrganizationId == jobCostDetail.OrganizationId
                && jobCost.Company == jobCostDetail.Company
                && jobCost.APRef == jobCostDetail.APRef
                && jobCost.JobSdbId == jobCostDetail.JobSdbId
                && jobCost.VendorSdbId == jobCostDetail.VendorSdbId
                && jobCost.IsSubcontractorInvoice == true);

            // DirectCost_Id comes from the conformed DirectCost built from that JobCost header.
            var directCost = ConformedTableFor<DirectCost>(jobCost);
            SourceField(directCost, x => x.Id).IsEqualTo(b => b.DirectCost_Id);

            var costType = InnerJoin<PriviNia.Partners.Selrotix.Models.CostType>()
                .On<JobCostDetail>(SourceTable, (ct, estimate) =>
                ct.OrganizationId == estimate.OrganizationId
                && ct.ServiceDbId == estimate.CostTypeSdbId);

            var conformedCostType = ConformedTableFor<PriviNia.Core.ConformedDbModels.CostType>(costType);
            SourceField(conformedCostType, x => x.Id).IsEqualTo(b => b.CostType_Id);

            var jobPhase = InnerJoin<JobPhase>()
                .On<JobCostDetail>(SourceTable, (jp, estimate) =>
                jp.OrganizationId == estimate.OrganizationId
                && jp.ServiceDbId == estimate.JobPhaseSdbId);

            // The conformed table for a job phase is CostCode, so the phase supplies CostCode_Id.
            var costCode = ConformedTableFor<CostCode>(jobPhase);
            SourceField(costCode, x => x.Id).IsEqualTo(b => b.CostCode_Id);

            SourceField(x => x.Description).IsEqualTo(b => b.Description);
            SourceField(x => x.ActualCost).IsEqualTo(b => b.Amount);
            SourceField(x => x.ActualUnits).IsEqualTo(b => b.Quantity);
            SourceField(x => x.UM).IsEqualTo(b => b.UnitOfMeasure);
            SourceField(a => a.ActualUnitCost).IsEqualTo(b => b.UnitCost);

            // The base implementation runs after the mappings above.
            base.DefineObjectRelationshipForInsertsOnly();
        }
}
}
