/*
 * Declares how each conformed BudgetAndSubChangeOrderItem row maps onto a BudgetAndSubChangeDetail
 * row, as joins and field pairings rather than code that moves data. The item is left-joined to
 * its subcontract change order, vendor, subcontract line, cost code and cost type. Each of those
 * is joined to its SdbTableFor table, which supplies the destination values. The subcontract is
 * reached only through the change order. Copied fields are marked for change comparison, and the
 * two change-order columns are marked as business key parts.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;
using SqlGenerator.FieldRelationships.Joins;
using Vendor = PriviNia.Core.ConformedDbModels.Vendor;
using Subcontract = PriviNia.Core.ConformedDbModels.Subcontract;
using CostCode = PriviNia.Core.ConformedDbModels.CostCode;
using CostType = PriviNia.Core.ConformedDbModels.CostType;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Service
{
    public class ConformedBudgetAndSubChangeOrderItemToBudgetAndSubChangeDetail : Sage100ContractorServiceRelationship<BudgetAndSubChangeOrderItem, BudgetAndSubChangeDetail>
    {
        public ConformedBudgetAndSubChangeOrderItemToBudgetAndSubChangeDetail(int serviceId, int organizationId, SyncOptions syncOptions)
            : base(serviceId, organizationId, syncOptions)
        {
        }

        public override void DefineObjectRelationship()
        {
            // Base mappings are declared first, so the joins and fields below add to them.
            base.DefineObjectRelationship();

            // A left join keeps items that have no change order. Matching Organization_Id as well
            // as Id stops a row from another organization that shares the Id from pairing.
            var subcontractChangeOrders = this.LeftJoin<SubcontractChangeOrder>().On<BudgetAndSubChangeOrderItem>(this.SourceTable, (change, item) => item.SubcontractChangeOrder_Id == change.Id && item.Organization_Id == change.Organization_Id);
            // Asked for explicitly as JoinType.Left, so an item whose change order has no row here
            // is still kept, with these values null.
            var sdbChangeOrder = this.SdbTableFor<Models.ChangeOrder>(subcontractChangeOrders, JoinType.Left);
            // These two columns are the business key parts declared here, so a detail is
            // identified by its parent change order.
            SourceField(sdbChangeOrder, src => src.Id).IsEqualTo(dest => dest.ParentChangeOrderRef).IsPartOfBusinessKey();
            SourceField(sdbChangeOrder, src => src.ServiceDbId).IsEqualTo(dest => dest.SdbChangeOrderId).IsPartOfBusinessKey();

            // Plain copies from the item, each marked for change comparison.
            SourceField(src => src.Description).IsEqualTo(dest => dest.Description).IsUsedInChangeCompare();
            SourceField(src => src.BudgetHoursChange).IsEqualTo(dest => dest.BudgetHoursChange).IsUsedInChangeCompare();
            SourceField(src => src.BudgetUnitsChange).IsEqualTo(dest => dest.BudgetUnitsChange).IsUsedInChangeCompare();
            SourceField(src => src.BudgetAmountChange).IsEqualTo(dest => dest.BudgetAmountChange).IsUsedInChangeCompare();
            SourceField(src => src.Notes).IsEqualTo(dest => dest.Notes).IsUsedInChangeCompare();
            SourceField(src => src.ChangeDate).IsEqualTo(dest => dest.Date).IsUsedInChangeCompare();
            // Status compares the change order's string Status with each enum name from ToString.
            // For example, "Void" yields ChangeOrderStatus.Void. Any other text, or a null Status
            // from an unmatched join, falls to Else and yields Open.
            DestinationField(dest => dest.Status).Case()
                .When(subcontractChangeOrders, src => src.Status == ChangeOrderStatus.Approved.ToString()).Then(ChangeOrderStatus.Approved)
                .When(subcontractChangeOrders, src => src.Status == ChangeOrderStatus.Open.ToString()).Then(ChangeOrderStatus.Open)
                .When(subcontractChangeOrders, src => src.Status == ChangeOrderStatus.Review.ToString()).Then(ChangeOrderStatus.Review)
                .When(subcontractChangeOrders, src => src.Status == ChangeOrderStatus.Disputed.ToString()).Then(ChangeOrderStatus.Disputed)
                .When(subcontractChangeOrders, src => src.Status == ChangeOrderStatus.Void.ToString()).Then(ChangeOrderStatus.Void)
                .When(subcontractChangeOrders, src => src.Status == ChangeOrderStatus.Rejected.ToString()).Then(ChangeOrderStatus.Rejected)
                .Else(ChangeOrderStatus.Open);

            // The vendor comes straight from the item's Vendor_Id. VendorNumber takes ObjectRef,
            // not ServiceDbId, from its SdbTableFor table.
            var vendorsWithSubChangeOrderItems = this.LeftJoin<Vendor>().On<BudgetAndSubChangeOrderItem>(this.SourceTable, (vendor, change) => change.Vendor_Id == vendor.Id && change.Organization_Id == vendor.Organization_Id);
            var vendorSdb = SdbTableFor<Models.Vendor>(vendorsWithSubChangeOrderItems);
            SourceField(vendorSdb, vendor => vendor.ObjectRef).IsEqualTo(sdbChg => sdbChg.VendorNumber).IsUsedInChangeCompare();

            // The subcontract is joined from the change order, not the item, so an item with no
            // matched change order gets no Subcontract value.
            var subcontractWithChangeOrders = this.LeftJoin<Subcontract>().On<SubcontractChangeOrder>(subcontractChangeOrders, (subcon, change) => change.Subcontract_Id == subcon.Id && change.Organization_Id == subcon.Organization_Id);
            var subcontractSdb = SdbTableFor<Models.Subcontract>(subcontractWithChangeOrders);
           
            SourceField(subcontractSdb, subcon => subcon.ServiceDbId).IsEqualTo(sdbChg => sdbChg.Subcontract).IsUsedInChangeCompare();
            

            // The subcontract line joins on the item's own SubcontractItem_Id, independent of the
            // change-order chain.
            var subcontractLinesWithChangeOrderItems = this.LeftJoin<SubcontractItem>().On<BudgetAndSubChangeOrderItem>(this.SourceTable, (subconline, line) => subconline.Id == line.SubcontractItem_Id && subconline.Organization_Id == line.Organization_Id);
            var subcontractLineSdb = SdbTableFor<Models.SubcontractLineItem>(subcontractLinesWithChangeOrderItems);
            SourceField(subcontractLineSdb, subconLine => subconLine.ServiceDbId).IsEqualTo(dest => dest.SubcontractLineSdbId).IsUsedInChangeCompare();

            // The cost code and cost type follow the same pattern. Each joins on the item's
            // foreign key plus organization, then takes ServiceDbId from its SdbTableFor table.
            var costCodeOfChangeOrderItems = this.LeftJoin<CostCode>().On<BudgetAndSubChangeOrderItem>(this.SourceTable, (costCode, line) => costCode.Id == line.CostCode_Id && costCode.Organization_Id == line.Organization_Id);
            var costCodeSdb = this.SdbTableFor<Models.CostCode>(costCodeOfChangeOrderItems);
            SourceField(costCodeSdb, cc => cc.ServiceDbId).IsEqualTo(dest => dest.CostCodeObj).IsUsedInChangeCompare();

            var costTypeOfChangeOrderItems = this.LeftJoin<CostType>().On<BudgetAndSubChangeOrderItem>(this.SourceTable, (costType, line) => costType.Id == line.CostType_Id && costType.Organization_Id == line.Organization_Id);
            var costTypeSdb = this.SdbTableFor<Models.CostType>(costTypeOfChangeOrderItems);
            SourceField(costTypeSdb, cc => cc.ServiceDbId).IsEqualTo(dest => dest.CostTypeObj).IsUsedInChangeCompare();
        }
    }
}
