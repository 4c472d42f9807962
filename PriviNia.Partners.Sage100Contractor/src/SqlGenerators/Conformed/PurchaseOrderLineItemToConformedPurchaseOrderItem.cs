/*
 * Maps Sage 100 Contractor purchase order line items onto conformed purchase order line items.
 * Each line is joined to its purchase order, cost code and cost type in the service database on
 * both service id and organization. The conformed row found for each of these supplies the parent,
 * cost code and cost type ids. The line's own number, description, notes, amounts, quantity and
 * unit columns are then copied under their conformed names, and all of them take part in the
 * change comparison.
 */
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Conformed
{
    public class PurchaseOrderLineItemToConformedPurchaseOrderItem : Sage100ContractorConformedRelationship<Models.PurchaseOrderLineItem, Core.ConformedDbModels.PurchaseOrderLineItem>
    {
        public PurchaseOrderLineItemToConformedPurchaseOrderItem(int serviceId, int organizationId, Core.ConfigModels.Synchronizer.SyncOptions syncOptions, Core.AccountDbContext conformedContext) : base(serviceId, organizationId, syncOptions, conformedContext) { }

        public override void DefineObjectRelationship()
        {
            base.DefineObjectRelationship();

            // This is an inner join, so a line whose purchase order is missing for the same
            // organization drops out.
            var purOrder = this.InnerJoin<Models.PurchaseOrder>().On(this.SourceTable, (purchaseOrder, purchaseOrderLineItem) => (purchaseOrderLineItem.PurchaseOrderSdbId == purchaseOrder.ServiceDbId && purchaseOrderLineItem.OrganizationId == purchaseOrder.OrganizationId));
            var conformedPurchaseOrder = this.ConformedTableFor<Core.ConformedDbModels.PurchaseOrder>(purOrder);
            this.SourceField(conformedPurchaseOrder, a => a.Id).IsEqualTo(b => b.PurchaseOrder_Id).IsUsedInChangeCompare();

            // The source cost code join is left, but the conformed cost code is looked up with an
            // inner join type, and the cost type below follows the same pattern.
            var costCodeJoin = this.LeftJoin<Models.CostCode>().On(this.SourceTable, (costCode, purchaseOrderLineItem) => (purchaseOrderLineItem.CostCodeSdbId == costCode.ServiceDbId && purchaseOrderLineItem.OrganizationId == costCode.OrganizationId));
            var conformedCostCode = this.ConformedTableFor<Core.ConformedDbModels.CostCode>(costCodeJoin, SqlGenerator.FieldRelationships.Joins.JoinType.Inner);
            this.SourceField(conformedCostCode, a => a.Id).IsEqualTo(b => b.CostCode_Id).IsUsedInChangeCompare();

            var costTypeJoin = this.LeftJoin<Models.CostType>().On(this.SourceTable, (costType, purchaseOrderLineItem) => (purchaseOrderLineItem.CostTypeSdbId == costType.ServiceDbId && purchaseOrderLineItem.OrganizationId == costType.OrganizationId));
            var conformedCostType = this.ConformedTableFor<Core.ConformedDbModels.CostType>(costTypeJoin, SqlGenerator.FieldRelationships.Joins.JoinType.Inner);
            this.SourceField(conformedCostType, a => a.Id).IsEqualTo(b => b.CostType_Id).IsUsedInChangeCompare();

            this.SourceField(a => a.LineNumber).IsEqualTo(b => b.Number).IsUsedInChangeCompare();
            this.SourceField(a => a.PartDescription).IsEqualTo(b => b.Description).IsUsedInChangeCompare();
            this.SourceField(a => a.Notes).IsEqualTo(b => b.Notes).IsUsedInChangeCompare();
            // Total is copied from its source column rather than worked out from Price and
            // Quantity. A line of 4 units at 2.50 therefore carries whatever Total the source
            // holds.
            this.SourceField(a => a.Total).IsEqualTo(b => b.Total).IsUsedInChangeCompare();
            this.SourceField(a => a.Price).IsEqualTo(b => b.UnitCost).IsUsedInChangeCompare();
            this.SourceField(a => a.Quantity).IsEqualTo(b => b.Units).IsUsedInChangeCompare();
            this.SourceField(a => a.UnitDecription).IsEqualTo(b => b.UnitsOfMeasure).IsUsedInChangeCompare();


        }

    }


}
