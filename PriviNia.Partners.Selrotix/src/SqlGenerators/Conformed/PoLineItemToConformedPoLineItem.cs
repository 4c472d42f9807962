/*
 * Maps purchase order items from the source system onto conformed purchase order line items. The
 * item's number, unit of measure, units and costs copy across directly. Its purchase order, cost
 * type and job phase are each resolved by joining on organization and source id and taking the
 * conformed row's id. Deleted is mapped only in the updates-only step, so it takes part in updates
 * and not in the shared mapping.
 */
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class PoLineItemToConformedPoLineItem : ViewpointTableRelationshipDefinitionBase<PurchaseOrderItem, PurchaseOrderLineItem>
    {
        public PoLineItemToConformedPoLineItem(int serviceId, int organizationId, PriviNia.Core.ConfigModels.Synchronizer.SyncOptions syncOptions, PriviNia.Core.AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public PoLineItemToConformedPoLineItem(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, PriviNia.Core.AccountDbContext conformedContext, ViewpointContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        /// <summary>
        /// Only this mapping is limited to updates, while everything in DefineObjectRelationship
        /// applies to all rows.
        /// </summary>
        public override void DefineObjectRelationshipsForUpdatesOnly()
        {

            SourceField(a => a.Deleted).IsEqualTo(b => b.Deleted).IsUsedInChangeCompare();
        }

        public override void DefineObjectRelationship()
        {
            SourceField(a => a.PurchaseOrderItemNumber).IsEqualTo(b => b.Number).IsUsedInChangeCompare();

            ITable<Core.ConformedDbModels.PurchaseOrder> poTable = ConformedTableFor<Core.ConformedDbModels.PurchaseOrder>(InnerJoin<Models.PurchaseOrder>()
                .On<PurchaseOrderItem>(SourceTable, (po, poli) => po.OrganizationId == poli.OrganizationId && po.ServiceDbId == poli.PurchaseOrderSdbId));

            // The purchase order join is an inner join, so an item whose purchase order source id
            // finds no match produces no line item.
            SourceField(poTable, x => x.Id).IsEqualTo(b => b.PurchaseOrder_Id).IsUsedInChangeCompare();

            ITable<Core.ConformedDbModels.CostType> costTypeTable = ConformedTableFor<Core.ConformedDbModels.CostType>(InnerJoin<Models.CostType>()
                .On<PurchaseOrderItem>(SourceTable, (ct, poli) => ct.OrganizationId == poli.OrganizationId && ct.ServiceDbId == poli.CostTypeSdbId));

            SourceField(costTypeTable, x => x.Id).IsEqualTo(b => b.CostType_Id).IsUsedInChangeCompare();

            // Source job phases correspond to conformed cost codes, so the conformed id found
            // through the job phase fills CostCode_Id.
            ITable<CostCode> costCodeTable = ConformedTableFor<CostCode>(InnerJoin<JobPhase>()
                .On<PurchaseOrderItem>(SourceTable, (jp, poli) => jp.OrganizationId == poli.OrganizationId && jp.ServiceDbId == poli.JobPhaseSdbId));

            SourceField(costCodeTable, x => x.Id).IsEqualTo(b => b.CostCode_Id).IsUsedInChangeCompare();

            SourceField(x => x.UnitOfMeasureAbbrev).IsEqualTo(b => b.UnitsOfMeasure).IsUsedInChangeCompare();
            // The original units, original unit cost and original cost map to Units, UnitCost and
            // Total, and each one is compared to detect changes.
            SourceField(x => x.OriginalUnits).IsEqualTo(b => b.Units).IsUsedInChangeCompare();
            SourceField(x => x.OriginalUnitCost).IsEqualTo(b => b.UnitCost).IsUsedInChangeCompare();
            SourceField(x => x.OriginalCost).IsEqualTo(b => b.Total).IsUsedInChangeCompare();
        }

    }
}
