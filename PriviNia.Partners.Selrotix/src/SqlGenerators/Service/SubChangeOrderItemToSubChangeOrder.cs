/*
 * Maps conformed subcontract change order items onto SDB SubcontractChangeOrder rows. Each related
 * record is found by joining the item to its conformed parent or lookup row, matched on
 * Organization_Id as well as the id, and then finding the SDB counterpart of that row. Header,
 * date and subcontract fields are set on insert. On update, only the header link and batch month
 * are rechecked. Cost code, cost type, unit and amount fields apply in every case.
 */
using System;
using PriviNia.Core.SqlGenerator;
using SqlGenerator;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core;
using SqlGenerator.FieldRelationships;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
    public class SubChangeOrderItemToSubChangeOrder : ViewpointConformedToSdbRelationship<SubcontractChangeOrderItem, Models.SubcontractChangeOrder>
    {
        public SubChangeOrderItemToSubChangeOrder(int serviceId, int organizationId,
            SyncOptions syncOptions, AccountDbContext conformedContext = null) :
                base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public SubChangeOrderItemToSubChangeOrder(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext)
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            base.DefineObjectRelationshipForInsertsOnly();

            // Inner join: an item whose change order is missing in the same organization gets no
            // mapping. The change order header supplies the SDB header id and the dates.
            var conformedOrder = InnerJoin<SubcontractChangeOrder>().On(SourceTable, (order, item) => order.Organization_Id == item.Organization_Id && order.Id == item.SubcontractChangeOrder_Id);
            var sdbOrder = SdbTableFor<Models.SubcontractChangeOrderHeader>(conformedOrder);
            SourceField(sdbOrder, a => a.ServiceDbId).IsEqualTo(b => b.SubcontractChangeOrderHeaderSdbId);
            // ActualDate and PostedDate both take the order's ChangeOrderDate and fall back to
            // today's date when it is null.
            SourceField(conformedOrder, s => s.ChangeOrderDate ?? DateTime.Today).IsEqualTo(d => d.ActualDate);
            SourceField(conformedOrder, s => s.ChangeOrderDate ?? DateTime.Today).IsEqualTo(d => d.PostedDate);
            SourceField(conformedOrder, a => a.PostingDate).IsEqualTo(b => b.BatchMonth);
            // The subcontract is reached through the change order's Subcontract_Id, not through
            // the item, so every item under one order maps to the same subcontract, number and
            // company.
            var conformedSubcontract = InnerJoin<Subcontract>().On(conformedOrder, (order, item) => order.Organization_Id == item.Organization_Id && order.Id == item.Subcontract_Id);
            var sdbSubcontract = SdbTableFor<Models.Subcontract>(conformedSubcontract);
            SourceField(sdbSubcontract, so => so.ServiceDbId).IsEqualTo(b => b.SubcontractSdbId);
            SourceField(sdbSubcontract, so => so.SubcontractNumber).IsEqualTo(b => b.SubcontractNumber);
            SourceField(sdbSubcontract, item => item.Company).IsEqualTo(c => c.Company);

            // This is a left join, unlike the others, so an item with no matching subcontract item
            // is kept rather than dropped by this join.
            var conformedSubcontractItem = LeftJoin<SubcontractItem>().On(SourceTable, (order, item) => order.Organization_Id == item.Organization_Id && order.Id == item.SubcontractItem_Id);
            var sdbSubcontractItem = SdbTableFor<Models.SubcontractItem>(conformedSubcontractItem);
            SourceField(sdbSubcontractItem, s => s.ServiceDbId).IsEqualTo(c => c.SubcontractItemtSdbId);
            SourceField(sdbSubcontractItem, s => s.SubcontractItemNumber).IsEqualTo(c => c.SubcontractItemNumber);
        }

        public override void DefineObjectRelationshipForUpdatesOnly()
        {
            base.DefineObjectRelationshipForUpdatesOnly();

            // Same join as in the insert mapping, written in reverse order. Only the header id and
            // batch month are marked for change comparison here. The dates and subcontract fields
            // set on insert are not rechecked.
            var conformedOrder = InnerJoin<SubcontractChangeOrder>().On(SourceTable, (order, item) => order.Organization_Id == item.Organization_Id && item.SubcontractChangeOrder_Id == order.Id);
            var sdbOrder = SdbTableFor<Models.SubcontractChangeOrderHeader>(conformedOrder);
            SourceField(sdbOrder, a => a.ServiceDbId).IsEqualTo(b => b.SubcontractChangeOrderHeaderSdbId).IsUsedInChangeCompare();
            SourceField(conformedOrder, a => a.PostingDate).IsEqualTo(b => b.BatchMonth).IsUsedInChangeCompare();
        }

        public override void DefineObjectRelationship()
        {
            // Inner joins on cost code and cost type mean an item missing either one in its
            // organization is left out.
            var conformedCostCode = InnerJoin<CostCode>().On(SourceTable, (cost, item) => cost.Organization_Id == item.Organization_Id && cost.Id == item.CostCode_Id);
            var sdbCostCode = SdbTableFor<Models.JobPhase>(conformedCostCode);
            SourceField(sdbCostCode, cc => cc.ServiceDbId).IsEqualTo(b => b.JobPhaseSdbId).IsUsedInChangeCompare();

            var conformedCostType = InnerJoin<CostType>().On(SourceTable, (cost, item) => cost.Organization_Id == item.Organization_Id && cost.Id == item.CostType_Id);
            var sdbCostType = SdbTableFor<Models.CostType>(conformedCostType);
            SourceField(sdbCostType, ct => ct.ServiceDbId).IsEqualTo(b => b.CostTypeSdbId).IsUsedInChangeCompare();

            SourceField(a => a.UnitOfMeasure).IsEqualTo(b => b.UnitOfMeasureAbbrev).IsUsedInChangeCompare();
            SourceField(a => a.Description).IsEqualTo(b => b.Description).IsUsedInChangeCompare();
            // A null quantity, unit cost or amount becomes zero. Amount is copied as is and not
            // computed from quantity times unit cost, so Quantity 2 and UnitCost 10 with a null
            // Amount give ChangeCurCost 0.
            SourceField(a => a.Quantity ?? 0).IsEqualTo(b => b.ChangeCurUnits).IsUsedInChangeCompare();
            SourceField(a => a.UnitCost ?? 0).IsEqualTo(b => b.ChangeCurUnitCost).IsUsedInChangeCompare();
            SourceField(a => a.Amount ?? 0).IsEqualTo(b => b.ChangeCurCost).IsUsedInChangeCompare();
        }
    }
}
