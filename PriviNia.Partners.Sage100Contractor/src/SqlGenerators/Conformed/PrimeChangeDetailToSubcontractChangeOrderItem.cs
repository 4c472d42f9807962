/*
 * Maps each Sage 100 Contractor prime change detail row onto a conformed subcontract change order
 * item. After the base mapping sets Deleted, the detail is joined to its change order, cost code
 * and cost type in the service database. The conformed row found for each of these supplies an id
 * on the destination. The detail's own description, cost, rate and note columns are then copied
 * across, and every mapped column is included in the change comparison.
 */
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Conformed
{
    public class PrimeChangeDetailToSubcontractChangeOrderItem : Sage100ContractorConformedRelationship<PrimeChangeDetail, SubcontractChangeOrderItem>
    {
        public PrimeChangeDetailToSubcontractChangeOrderItem(int serviceId, int organizationId, Core.ConfigModels.Synchronizer.SyncOptions syncOptions, Core.AccountDbContext conformedContext) : base(serviceId, organizationId, syncOptions, conformedContext) { }

        public override void DefineObjectRelationship()
        {
            // The base call adds the Deleted = false mapping; without it this relationship would
            // not set that flag.
            base.DefineObjectRelationship();

            // The join needs both keys to match: the detail's change order id against the change
            // order's ServiceDbId, and the organization. Because of the organization check, equal
            // ids from different organizations never pair up.
            var changeOrder = this.InnerJoin<Models.ChangeOrder>().On(this.SourceTable, (change, line) => (line.SdbChangeOrderId == change.ServiceDbId && line.OrganizationId == change.OrganizationId));
            // This holds the conformed SubcontractChangeOrder row for the joined change order, and
            // its Id becomes the item's parent key.
            var changeOrderItem = this.ConformedTableFor<SubcontractChangeOrder>(changeOrder);
            this.SourceField(changeOrderItem, src => src.Id).IsEqualTo(dest => dest.SubcontractChangeOrder_Id).IsUsedInChangeCompare();

            // The cost code is matched as text: the cost code's ServiceDbId is turned into a
            // string and must equal the detail's CostCode column exactly. The cost type join below
            // compares its values directly instead.
            var costCode = this.LeftJoin<Models.CostCode>().On(this.SourceTable, (cost, line) => (line.CostCode == cost.ServiceDbId.ToString() && line.OrganizationId == cost.OrganizationId));
            var conformedCostCode = this.ConformedTableFor<Core.ConformedDbModels.CostCode>(costCode, SqlGenerator.FieldRelationships.Joins.JoinType.Inner);

            this.SourceField(conformedCostCode, src => src.Id).IsEqualTo(dest => dest.CostCode_Id).IsUsedInChangeCompare();


            // This matches the cost type on the detail's cost type column, as the cost code join
            // does on its own column.
            var costType = this.LeftJoin<Models.CostType>().On(this.SourceTable, (type, line) => (line.CostType == type.ServiceDbId && line.OrganizationId == type.OrganizationId));
            var conformedCostType = this.ConformedTableFor<Core.ConformedDbModels.CostType>(costType, SqlGenerator.FieldRelationships.Joins.JoinType.Inner);

            this.SourceField(conformedCostType, src => src.Id).IsEqualTo(dest => dest.CostType_Id).IsUsedInChangeCompare();


            this.SourceField(src => src.Description).IsEqualTo(dest => dest.Description).IsUsedInChangeCompare();
            this.SourceField(src => src.EstimatedCost).IsEqualTo(dest => dest.Amount).IsUsedInChangeCompare();

            this.SourceField(src => src.OverheadPercentageRate).IsEqualTo(dest => dest.OverheadPercentageRate).IsUsedInChangeCompare();
            this.SourceField(src => src.ProfitPercentageRate).IsEqualTo(dest => dest.ProfitPercentageRate).IsUsedInChangeCompare();

            this.SourceField(src => src.Notes).IsEqualTo(dest => dest.Notes).IsUsedInChangeCompare();

        }

    }


}
