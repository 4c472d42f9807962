/*
 * Maps a conformed subcontract change order item onto a Sage 100 Contractor prime change detail.
 * The base relationship is applied first. The item's parent subcontract change order is then
 * joined and resolved to its service-side change order table. That table's Id and ServiceDbId
 * identify the detail. Descriptive and money fields are copied from the item itself. Cost code and
 * cost type are reached through further joins on the item's foreign keys, each also matched on
 * Organization_Id.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;
using CostCode = PriviNia.Core.ConformedDbModels.CostCode;
using CostType = PriviNia.Core.ConformedDbModels.CostType;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Service
{
    public class ConformedSubcontractChangeOrderItemToPrimeChangeDetail : Sage100ContractorServiceRelationship<SubcontractChangeOrderItem, PrimeChangeDetail>
    {
        public ConformedSubcontractChangeOrderItemToPrimeChangeDetail(int serviceId, int organizationId, SyncOptions syncOptions)
            : base(serviceId, organizationId, syncOptions)
        {
        }

        public override void DefineObjectRelationship()
        {
            base.DefineObjectRelationship();

            // The join needs both the change order id and Organization_Id to match, so an item
            // never picks up a change order from another organization that happens to share the
            // same Id.
            var changeJoin = LeftJoin<SubcontractChangeOrder>().On<SubcontractChangeOrderItem>(SourceTable, (change, item) => item.SubcontractChangeOrder_Id == change.Id && item.Organization_Id == change.Organization_Id);
            var sdbChangeOrder = SdbTableFor<ChangeOrder>(changeJoin);

            // Both the parent change order's local Id and its ServiceDbId are business-key parts.
            // A detail is therefore keyed by which service-side change order it belongs to, not by
            // any value of its own.
            SourceField(sdbChangeOrder, src => src.Id).IsEqualTo(dest => dest.ParentChangeOrderRef).IsPartOfBusinessKey();
            SourceField(sdbChangeOrder, src => src.ServiceDbId).IsEqualTo(dest => dest.SdbChangeOrderId).IsPartOfBusinessKey();

            SourceField(src => src.Description).IsEqualTo(dest => dest.Description).IsUsedInChangeCompare();
            // The item's Amount is written to EstimatedCost; there is no destination field named
            // Amount.
            SourceField(src => src.Amount).IsEqualTo(dest => dest.EstimatedCost).IsUsedInChangeCompare();
            SourceField(src => src.OverheadPercentageRate).IsEqualTo(dest => dest.OverheadPercentageRate).IsUsedInChangeCompare();
            SourceField(src => src.ProfitPercentageRate).IsEqualTo(dest => dest.ProfitPercentageRate).IsUsedInChangeCompare();
            SourceField(src => src.ApprovedChangeAmount).IsEqualTo(dest => dest.ApprovedChangeAmount).IsUsedInChangeCompare();
            SourceField(src => src.Notes).IsEqualTo(dest => dest.Notes).IsUsedInChangeCompare();

            var costCodeJoin = LeftJoin<CostCode>().On<SubcontractChangeOrderItem>(SourceTable, (costCode, line) => costCode.Id == line.CostCode_Id && costCode.Organization_Id == line.Organization_Id);
            var sdbCostCode = SdbTableFor<Models.CostCode>(costCodeJoin);

            // The cost code is sent as its ObjectRef, whereas the cost type below is sent as its
            // ServiceDbId.
            SourceField(sdbCostCode, cc => cc.ObjectRef).IsEqualTo(dest => dest.CostCode).IsUsedInChangeCompare();

            var costTypeJoin = LeftJoin<CostType>().On<SubcontractChangeOrderItem>(SourceTable, (costType, line) => costType.Id == line.CostType_Id && costType.Organization_Id == line.Organization_Id);
            var sdbCostType = SdbTableFor<Models.CostType>(costTypeJoin);
            SourceField(sdbCostType, cc => cc.ServiceDbId).IsEqualTo(dest => dest.CostType).IsUsedInChangeCompare();

        }


    }
}
