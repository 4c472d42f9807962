/*
 * Maps conformed purchase order change order items onto Selrotix PurchaseOrderChangeOrder rows by
 * declaring joins, field mappings and filters on a ViewpointConformedToSdbRelationship.
 * DefineObjectRelationship holds the shared mappings: links to the PO item, PO, job phase and cost
 * type, plus the quantity, cost and text fields. The insert-only definition adds zero constants,
 * dates and the header link, and the update-only definition repeats the header link and batch
 * month with change comparison. Both of those keep only items whose conformed change order has
 * Status "Approved".
 */
using System;
using System.Linq;
using PriviNia.Core;
using PriviNia.Core.SqlGenerator;
using SqlGenerator;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using System.Linq.Expressions;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator.FieldRelationships.Joins;
using SqlGenerator.Extensions;
using PurchaseOrderChangeOrder = PriviNia.Partners.Selrotix.Models.PurchaseOrderChangeOrder;
using PurchaseOrder = PriviNia.Partners.Selrotix.Models.PurchaseOrder;
using CostType = PriviNia.Partners.Selrotix.Models.CostType;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
    public class PurchaseOrderChangeOrderItemToPurchaseOrderChangeOrder : ViewpointConformedToSdbRelationship<PurchaseOrderChangeOrderItem, PurchaseOrderChangeOrder>
    {
        /// <summary>
        /// Forwards service, organization and sync options to the base; the conformed context
        /// defaults to null.
        /// </summary>
        public PurchaseOrderChangeOrderItemToPurchaseOrderChangeOrder(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext) { }

        public PurchaseOrderChangeOrderItemToPurchaseOrderChangeOrder(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext)
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            base.DefineObjectRelationshipForInsertsOnly();

            // New rows start with zero current cost, back-order units, back-order cost and batch
            // id; the update definition does not set these.
            DestinationField(d => d.ChangeCurrentCost).TransformsDirectlyTo(0);
            DestinationField(d => d.ChangeBackOrderUnits).TransformsDirectlyTo(0);
            DestinationField(d => d.ChangeBackOrderCost).TransformsDirectlyTo(0);
            DestinationField(d => d.BatchId).TransformsDirectlyTo(0);

            // Inner join on organization and change order id, so an item with no matching
            // conformed change order yields no insert.
            var purchaseOrderChangeOrderConformedJoin = InnerJoin<PriviNia.Core.ConformedDbModels.PurchaseOrderChangeOrder>().On<PurchaseOrderChangeOrderItem>(SourceTable,
                (order, item) => item.Organization_Id == order.Organization_Id && item.PurchaseOrderChangeOrder_Id == order.Id);


            var pocoHeaderSdbTable = SdbTableFor<PurchaseOrderChangeOrderHeader>(purchaseOrderChangeOrderConformedJoin);
            // The header's ServiceDbId links each item to its PurchaseOrderChangeOrderHeader, the
            // type that PurchaseOrderChangeOrderToPurchaseOrderChangeOrderHeader maps to.
            SourceField(pocoHeaderSdbTable, a => a.ServiceDbId).IsEqualTo(b => b.PurchaseOrderChangeOrderHeaderSdbId);

            // A change order with no ChangeOrderDate gets today's date as ActualDate, and only on
            // insert.
            SourceField(purchaseOrderChangeOrderConformedJoin, a => a.ChangeOrderDate ?? DateTime.Today).IsEqualTo(b => b.ActualDate);

            SourceField(purchaseOrderChangeOrderConformedJoin, a => a.PostingDate).IsEqualTo(b => b.BatchMonth);

            // Only approved change orders produce inserts; the update definition applies the same
            // filter.
            Where(purchaseOrderChangeOrderConformedJoin, a => a.Status == "Approved");
        }

        public override void DefineObjectRelationshipForUpdatesOnly()
        {
            base.DefineObjectRelationshipForUpdatesOnly();

            // Same organization and id inner join as the insert path, declared again because that
            // join variable is local to the insert method.
            var purchaseOrderChangeOrderConformedJoin = InnerJoin<PriviNia.Core.ConformedDbModels.PurchaseOrderChangeOrder>().On<PurchaseOrderChangeOrderItem>(SourceTable,
                (order, item) => order.Organization_Id == item.Organization_Id && item.PurchaseOrderChangeOrder_Id == order.Id);
            var pocoHeaderSdbTable = SdbTableFor<PurchaseOrderChangeOrderHeader>(purchaseOrderChangeOrderConformedJoin);
            // The header link and BatchMonth take part in change comparison here; ActualDate and
            // the zeroed fields are not remapped on this path.
            SourceField(pocoHeaderSdbTable, a => a.ServiceDbId).IsEqualTo(b => b.PurchaseOrderChangeOrderHeaderSdbId).IsUsedInChangeCompare();
            SourceField(purchaseOrderChangeOrderConformedJoin, a => a.PostingDate).IsEqualTo(b => b.BatchMonth).IsUsedInChangeCompare();

            Where(purchaseOrderChangeOrderConformedJoin, a => a.Status == "Approved");
        }

        public override void DefineObjectRelationship()
        {

            // Left join, so items without a conformed PO line item still reach the Where below,
            // which decides whether they stay.
            var purchaseOrderLineItemConformedJoin = LeftJoin<PurchaseOrderLineItem>().On<PurchaseOrderChangeOrderItem>(SourceTable,
                (po, poco) => po.Organization_Id == poco.Organization_Id && po.Id == poco.PurchaseOrderItem_Id);

            var poItemSdbTable = SdbTableFor<PurchaseOrderItem>(purchaseOrderLineItemConformedJoin);
            SourceField(poItemSdbTable, item => item.ServiceDbId).IsEqualTo(c => c.PurchaseOrderItemSdbId);
            SourceField(poItemSdbTable, item => item.Company).IsEqualTo(c => c.Company);

            // The PO is reached through the PO line item, so no PO row is found when the line item
            // is missing.
            var purchaseOrderConformedJoin = LeftJoin<PriviNia.Core.ConformedDbModels.PurchaseOrder>().On<PurchaseOrderLineItem>(purchaseOrderLineItemConformedJoin,
                (po, poco) => po.Organization_Id == poco.Organization_Id && po.Id == poco.PurchaseOrder_Id);
            var poSdbTable = SdbTableFor<PurchaseOrder>(purchaseOrderConformedJoin);
            // yes, we need both PO and PO Item - we are mapping against them.  Only update / insert if there's a PO or POI.
            // don't want to delete / process unrelated items.
            SourceField(poItemSdbTable, poSdbTable, (item, po) => item.PurchaseOrderSdbId ?? po.ServiceDbId).IsEqualTo(c => c.PurchaseOrderSdbId);

            // An item is kept when the PO item carries a PO sdb id or an sdb PO row was found;
            // items with neither are dropped.
            Where(poItemSdbTable, poSdbTable, (item, po) => item.PurchaseOrderSdbId != null || po != null);


            SourceField(a => a.Description).IsEqualTo(b => b.Description).IsUsedInChangeCompare();
            SourceField(a => a.Notes).IsEqualTo(b => b.Notes).IsUsedInChangeCompare();

            // some postings have a changecurrentunits of null, need to convert to zero or will fail later with null insertion error
            SourceField(a => a.Units ?? 0).IsEqualTo(b => b.ChangeCurrentUnits).IsUsedInChangeCompare();
            SourceField(a => a.UnitCost ?? 0).IsEqualTo(b => b.CurrentUnitCost).IsUsedInChangeCompare();
            // ?? groups to the right, so this is Total ?? (Units * UnitCost ?? 0): Total null,
            // Units 4, UnitCost 2.5 gives 10; Total null with Units null makes the product null
            // and gives 0.
            SourceField(a => a.Total ?? a.Units * a.UnitCost ?? 0).IsEqualTo(b => b.ChangeToTotalCost).IsUsedInChangeCompare();

            SourceField(a => a.Number).IsEqualTo(b => b.PurchaseOrderChangeOrderNumber).IsUsedInChangeCompare();
            SourceField(a => a.UnitOfMeasure).IsEqualTo(b => b.UnitsOfMeasureAbbrev).IsUsedInChangeCompare();
            SourceField(poItemSdbTable, l => l.PurchaseOrderItemNumber).IsEqualTo(b => b.PurchaseOrderTransactionNumber).IsUsedInChangeCompare();

            SourceField(poItemSdbTable, l => l.PurchaseOrderItemNumber).IsEqualTo(b => b.PurchaseOrderItemNumber).IsUsedInChangeCompare();

            // Cost code and cost type are left joins, so a missing one leaves JobPhaseSdbId or
            // CostTypeSdbId without a value rather than dropping the item.
            var costCodeSqlJoin = LeftJoin<CostCode>().On<PurchaseOrderChangeOrderItem>(SourceTable, (cost, item) => cost.Organization_Id == item.Organization_Id && cost.Id == item.CostCode_Id);
            var jobPhaseSdbTable = SdbTableFor<JobPhase>(costCodeSqlJoin);
            SourceField(jobPhaseSdbTable, cc => cc.ServiceDbId).IsEqualTo(b => b.JobPhaseSdbId).IsUsedInChangeCompare();

            var costTypeSqlJoin = LeftJoin<PriviNia.Core.ConformedDbModels.CostType>().On<PurchaseOrderChangeOrderItem>(SourceTable, (cost, item) => cost.Organization_Id == item.Organization_Id && cost.Id == item.CostType_Id);
            // The sdb cost type also supplies CostTypeReferenceId, used for CostTypeNumber below
            // only when the PO item's code expression is null.
            var costTypeSdbTable = SdbTableFor<CostType>(costTypeSqlJoin);
            SourceField(costTypeSdbTable, ct => ct.ServiceDbId).IsEqualTo(b => b.CostTypeSdbId).IsUsedInChangeCompare();

            // for a PO Change order the CT# comes from the PO
            SourceField(costTypeSdbTable, poItemSdbTable, (ct, item) => item.CostTypeCode.ToString() ?? ct.CostTypeReferenceId).IsEqualTo(b => b.CostTypeNumber).IsUsedInChangeCompare();
        }

    }
}
