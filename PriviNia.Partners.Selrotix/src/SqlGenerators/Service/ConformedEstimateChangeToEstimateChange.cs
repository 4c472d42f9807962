/*
 * Maps each conformed estimate change to a destination EstimateChange record by declaring field
 * relationships rather than by copying rows itself. DefineObjectRelationship joins the source row
 * through its cost code, cost type and contract change order item to their destination-side
 * tables. It pairs their keys and codes with the destination fields and marks each pair with
 * IsUsedInChangeCompare. DefineObjectRelationshipForInsertsOnly first runs the base insert rules,
 * then sets fixed hours, month, company and phase group on new rows. Both constructors store the
 * group configuration that supplies the company and phase group.
 */
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using SqlGenerator.FieldRelationships.Joins;
using System;
using System.Linq.Expressions;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
    public class ConformedEstimateChangeToEstimateChange : ViewpointConformedToSdbRelationship<EstimateChange, Models.EstimateChange>
    {
        /// <summary>
        /// Both constructors set this, and only the insert rules read it, so its CompanyId and
        /// PhaseGroup must be in place before DefineObjectRelationshipForInsertsOnly runs.
        /// </summary>
        Models.CompanyGroupConfiguration GroupConfig { get; }
        public ConformedEstimateChangeToEstimateChange(int serviceId, Models.CompanyGroupConfiguration companyGroupConfig,
            int organizationId, SyncOptions syncOptions, Core.AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
            GroupConfig = companyGroupConfig;
        }

        public ConformedEstimateChangeToEstimateChange(Models.CompanyGroupConfiguration companyGroupConfig, Core.SqlGenerator.ISqlGeneratorExecutionContext executionContext,
            SqlGenerator.ITableProvider tableProvider, Core.AccountDbContext conformedContext, ViewpointContext sdbContext) 
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
            GroupConfig = companyGroupConfig;
        }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            base.DefineObjectRelationshipForInsertsOnly();

            //Every EstimateChange item should be added at a hard-coded value.
            DestinationField(x => x.EstHours).TransformsDirectlyTo(0);
            // DateTime.Now is evaluated once, when these rules are defined, so every insert built
            // from them gets that same timestamp and not the time each row is written.
            DestinationField(x => x.MonthAdded).TransformsDirectlyTo(DateTime.Now);
            DestinationField(x => x.Company).TransformsDirectlyTo(GroupConfig.CompanyId);
            DestinationField(x => x.PhaseGroup).TransformsDirectlyTo(GroupConfig.PhaseGroup);
        }

        public override void DefineObjectRelationship()
        {
            //We can match the change item by its JobPhase and Job combination.
            var joinCostCode = InnerJoin<CostCode>().On<EstimateChange>(SourceTable, 
                (contract, item) => contract.Id == item.CostCode_Id && contract.Organization_Id == item.Organization_Id);
            // The inner join drops any change whose cost code has no matching job phase, so such a
            // change produces no destination row.
            var jobPhaseTable = SdbTableFor<Models.JobPhase>(joinCostCode, JoinType.Inner);
            SourceField(jobPhaseTable, a => a.ServiceDbId).IsEqualTo(b => b.JobPhaseSdbId).IsUsedInChangeCompare();
            SourceField(jobPhaseTable, a => a.Job_ServiceDbId).IsEqualTo(b => b.JobSdbId).IsUsedInChangeCompare();
            SourceField(jobPhaseTable, a => a.PhaseCode).IsEqualTo(b => b.PhaseCode).IsUsedInChangeCompare();
            SourceField(jobPhaseTable, a => a.JobCode).IsEqualTo(b => b.JobCode).IsUsedInChangeCompare();

            var joinCostType = InnerJoin<CostType>().On<EstimateChange>(SourceTable, 
                (contract, item) => contract.Id == item.CostType_Id && contract.Organization_Id == item.Organization_Id);
            var costTypeTable = SdbTableFor<Models.CostType>(joinCostType, JoinType.Inner);
            SourceField(costTypeTable, a => a.ServiceDbId).IsEqualTo(b => b.CostTypeSdbId).IsUsedInChangeCompare();
            SourceField(costTypeTable, a => a.CostTypeReferenceId).IsEqualTo(b => b.CostTypeReference).IsUsedInChangeCompare();


            // Each join also matches Organization_Id on both sides, so a change cannot pair with a
            // record from another organization that happens to share its Id.
            var joinChangeOrderItem = InnerJoin<ContractChangeOrderItem>().On<EstimateChange>(SourceTable, (contract, item) => contract.Id == item.ContractChangeOrderItem_Id && contract.Organization_Id == item.Organization_Id);
            var contract_ChangeOrderItemtable = SdbTableFor<Models.ContractChangeOrderItem>(joinChangeOrderItem, JoinType.Inner);
            SourceField<Models.ContractChangeOrderItem>(contract_ChangeOrderItemtable, a => a.ServiceDbId).IsEqualTo(b=>b.ContractChangeOrderItemSdbId).IsUsedInChangeCompare();
            SourceField<Models.ContractChangeOrderItem>(contract_ChangeOrderItemtable, a => a.ContractChangeOrderSdbId).IsEqualTo(b => b.ContractChangeOrderSdbId).IsUsedInChangeCompare();
            SourceField<Models.ContractChangeOrderItem>(contract_ChangeOrderItemtable, a => a.ApprovedChangeOrderNumber).IsEqualTo(b => b.ApprovedChangeOrderNumber).IsUsedInChangeCompare();
            SourceField<Models.ContractChangeOrderItem>(contract_ChangeOrderItemtable, a => a.ApprovedChangeOrderItemNumber).IsEqualTo(b => b.ApprovedChangeOrderItemNumber).IsUsedInChangeCompare();


            // Null source values are replaced before matching: a change with no unit of measure is
            // treated as "LS", and null costs or units as 0, so a null UnitCost compares equal to
            // a destination UnitCost of 0.
            SourceField(a => a.UnitOfMeasure ?? "LS").IsEqualTo(b => b.UnitOfMeasure).IsUsedInChangeCompare();
            SourceField(a => a.UnitCost ?? 0).IsEqualTo(b => b.UnitCost).IsUsedInChangeCompare();
            SourceField(a => a.EstimatedCost ?? 0).IsEqualTo(b => b.EstCost).IsUsedInChangeCompare();
            SourceField(a => a.EstimatedUnits ?? 0).IsEqualTo(b => b.EstUnits).IsUsedInChangeCompare();
        }
    }
}
