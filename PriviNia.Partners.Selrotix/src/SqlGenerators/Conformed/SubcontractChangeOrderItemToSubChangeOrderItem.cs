/*
 * Fills subcontract change order item rows from source subcontract change order rows. Each source
 * row names its header, subcontract item, job phase and cost type by service id. Each of these is
 * inner-joined in the source and then again to its conformed record, so a row missing any one of
 * the four is not synced. Number, unit of measure and the three change amounts are paired
 * directly. Deleted is paired only in the update pass.
 */
namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    using System.Linq.Expressions;
    using PriviNia.Core;
    using PriviNia.Core.ConfigModels.Synchronizer;
    using PriviNia.Core.ConformedDbModels;
    using PriviNia.Core.SqlGenerator;
    using PriviNia.Partners.Selrotix.Models;
    using SqlGenerator;
    using SqlGenerator.FieldRelationships.Joins;
    using ConformedDbModels = PriviNia.Core.ConformedDbModels;

    public class SubcontractChangeOrderItemToSubChangeOrderItem : ViewpointTableRelationshipDefinitionBase<Models.SubcontractChangeOrder, SubcontractChangeOrderItem>
    {
        public SubcontractChangeOrderItemToSubChangeOrderItem(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) 
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public SubcontractChangeOrderItemToSubChangeOrderItem(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext) 
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        /// <summary>
        /// Deleted is added only here, so it is paired and change-compared on updates and not on
        /// inserts.
        /// </summary>
        public override void DefineObjectRelationshipsForUpdatesOnly()
        {
            this.SourceField(a => a.Deleted)
                .IsEqualTo(b => b.Deleted)
                .IsUsedInChangeCompare();
        }

        public override void DefineObjectRelationship()
        {
            // The transaction number becomes the item's Number and is part of change compare.
            this.SourceField(a => a.SubcontractTransactionNumber).IsEqualTo(b => b.Number).IsUsedInChangeCompare();

            // The first lambda parameter is the joined header and the second is the source row,
            // despite the names; the same order holds in the joins below.
            var subHeader = this
                .InnerJoin<SubcontractChangeOrderHeader>()
                .On<Models.SubcontractChangeOrder>(this.SourceTable, (order, item)  =>
                        order.OrganizationId == item.OrganizationId 
                        && order.ServiceDbId == item.SubcontractChangeOrderHeaderSdbId);

            // Inner, so a header without a conformed change order drops the item;
            // SubcontractChangeOrder_Id is not marked for change compare.
            var conSub = this.ConformedTableFor<ConformedDbModels.SubcontractChangeOrder>(subHeader, JoinType.Inner);
            this.SourceField(conSub, so => so.Id).IsEqualTo(b => b.SubcontractChangeOrder_Id);

            var subItem = this
                .InnerJoin<Models.SubcontractItem>()
                .On<Models.SubcontractChangeOrder>(this.SourceTable, (order, item) =>
                    order.OrganizationId == item.OrganizationId
                    && order.ServiceDbId == item.SubcontractItemtSdbId);

            // SubcontractItem_Id, like the change order id above, is left out of change compare.
            var conItem = this.ConformedTableFor<ConformedDbModels.SubcontractItem>(subItem, JoinType.Inner);
            this.SourceField(conItem, so => so.Id).IsEqualTo(b => b.SubcontractItem_Id);

            // The joined job phase is what the conformed CostCode is looked up from, so
            // CostCode_Id holds a phase-level id.
            var job = this
                .InnerJoin<JobPhase>()
                .On<Models.SubcontractChangeOrder>(this.SourceTable, (cost, item) =>
                    cost.OrganizationId == item.OrganizationId
                    && cost.ServiceDbId == item.JobPhaseSdbId);

            var conCostCode = this.ConformedTableFor<CostCode>(job, JoinType.Inner);
            this.SourceField(conCostCode, cc => cc.Id).IsEqualTo(b => b.CostCode_Id).IsUsedInChangeCompare();

            var ctJob = this
                .InnerJoin<Models.CostType>()
                .On<Models.SubcontractChangeOrder>(this.SourceTable, (cost, item) =>
                    cost.OrganizationId == item.OrganizationId
                    && cost.ServiceDbId == item.CostTypeSdbId);

            // Inner, so a cost type with no conformed record drops the item.
            var conCt = this.ConformedTableFor<ConformedDbModels.CostType>(ctJob, JoinType.Inner);
            this.SourceField(conCt, ct => ct.Id).IsEqualTo(b => b.CostType_Id).IsUsedInChangeCompare();

            // Values are copied as they stand; Amount comes from ChangeCurCost and is not
            // recomputed, so 4 units at 25.00 with a ChangeCurCost of 110.00 gives Amount 110.00.
            this.SourceField(a => a.UnitOfMeasureAbbrev).IsEqualTo(b => b.UnitOfMeasure).IsUsedInChangeCompare();
            this.SourceField(a => a.ChangeCurUnits).IsEqualTo(b => b.Quantity).IsUsedInChangeCompare();
            this.SourceField(a => a.ChangeCurUnitCost).IsEqualTo(b => b.UnitCost).IsUsedInChangeCompare();
            this.SourceField(a => a.ChangeCurCost).IsEqualTo(b => b.Amount).IsUsedInChangeCompare();
        }
    }
}
