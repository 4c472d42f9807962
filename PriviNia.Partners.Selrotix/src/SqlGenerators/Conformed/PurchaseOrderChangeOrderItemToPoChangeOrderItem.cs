/*
 * Maps each Selrotix purchase order change order line to a conformed PurchaseOrderChangeOrderItem.
 * DefineObjectRelationship links the line to its conformed parent change order and to the
 * conformed purchase order line item through inner joins on the source header and item tables. It
 * takes cost code, cost type and unit of measure from that conformed line item, and copies units,
 * unit cost and total from the source row. DefineObjectRelationshipsForUpdatesOnly adds the
 * Deleted flag.
 */
using Dapper;
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Selrotix.ConfigModels;
using PriviNia.Partners.Selrotix.Models;
using SourceTable = PriviNia.Partners.Selrotix.Models.PurchaseOrderChangeOrder;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class PurchaseOrderChangeOrderItemToPoChangeOrderItem : ViewpointTableRelationshipDefinitionBase<SourceTable, PurchaseOrderChangeOrderItem>
    {
        public PurchaseOrderChangeOrderItemToPoChangeOrderItem(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public PurchaseOrderChangeOrderItemToPoChangeOrderItem(PriviNia.Core.SqlGenerator.ISqlGeneratorExecutionContext executionContext, SqlGenerator.ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        public override void DefineObjectRelationshipsForUpdatesOnly()
        {
            SourceField(a => a.Deleted).IsEqualTo(b => b.Deleted).IsUsedInChangeCompare();
        }

        public override void DefineObjectRelationship()
        {
            SourceField(a => a.PurchaseOrderTransactionNumber).IsEqualTo(b => b.Number).IsUsedInChangeCompare();
            // In this lambda, order is the joined header and item is the source line. Matching
            // OrganizationId as well as the header SdbId keeps the join inside one organization.
            var purchaseOrderChangeOrderTable = InnerJoin<PurchaseOrderChangeOrderHeader>().On<SourceTable>(SourceTable, (order, item) => order.OrganizationId == item.OrganizationId && order.ServiceDbId == item.PurchaseOrderChangeOrderHeaderSdbId);
            var conformedPurchaseOrderChangeOrderTable = ConformedTableFor<PriviNia.Core.ConformedDbModels.PurchaseOrderChangeOrder>(purchaseOrderChangeOrderTable);
            // The parent link and the line-item link below are the only mapped fields here not
            // flagged with IsUsedInChangeCompare.
            SourceField(conformedPurchaseOrderChangeOrderTable, so => so.Id).IsEqualTo(b => b.PurchaseOrderChangeOrder_Id);

            var purchaseOrderItemTable = InnerJoin<PurchaseOrderItem>().On<SourceTable>(SourceTable, (order, item) => order.OrganizationId == item.OrganizationId && order.ServiceDbId == item.PurchaseOrderItemSdbId);
            var conformedPurchaseOrderLineItemTable = ConformedTableFor<PurchaseOrderLineItem>(purchaseOrderItemTable);
            
            SourceField(conformedPurchaseOrderLineItemTable, so => so.Id).IsEqualTo(b => b.PurchaseOrderItem_Id);
            // Cost code, cost type and unit of measure come from the conformed purchase order line
            // item, not from the change order line itself.
            SourceField(conformedPurchaseOrderLineItemTable, cc => cc.CostCode_Id).IsEqualTo(b => b.CostCode_Id).IsUsedInChangeCompare();
            SourceField(conformedPurchaseOrderLineItemTable, ct => ct.CostType_Id).IsEqualTo(b => b.CostType_Id).IsUsedInChangeCompare();
            SourceField(conformedPurchaseOrderLineItemTable, ct => ct.UnitsOfMeasure).IsEqualTo(b => b.UnitOfMeasure).IsUsedInChangeCompare();

            SourceField(a => a.ChangeCurrentUnits).IsEqualTo(b => b.Units).IsUsedInChangeCompare();
            SourceField(a => a.CurrentUnitCost).IsEqualTo(b => b.UnitCost).IsUsedInChangeCompare();
            SourceField(a => a.ChangeToTotalCost).IsEqualTo(b => b.Total).IsUsedInChangeCompare();
        }
    }
}
