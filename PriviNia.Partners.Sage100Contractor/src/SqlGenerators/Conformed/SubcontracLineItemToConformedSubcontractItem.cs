/*
 * Maps Sage 100 Contractor subcontract line items onto conformed subcontract items. Each line is
 * inner-joined to its subcontract on service id and organization, and the subcontract's conformed
 * row supplies SubContract_Id. Each line is also left-joined to its cost code and cost type, whose
 * conformed rows supply the matching ids. The line number, description, notes and original amount
 * are copied across, and all of them are included in the change comparison.
 */
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Conformed
{
    public class SubcontracLineItemToConformedSubcontractItem : Sage100ContractorConformedRelationship<SubcontractLineItem, Core.ConformedDbModels.SubcontractItem>
    {
        public SubcontracLineItemToConformedSubcontractItem(int serviceId, int organizationId, Core.ConfigModels.Synchronizer.SyncOptions syncOptions, Core.AccountDbContext conformedContext) : base(serviceId, organizationId, syncOptions, conformedContext) { }

        public override void DefineObjectRelationship()
        {
            base.DefineObjectRelationship();

            var subContract = this.InnerJoin<Models.Subcontract>().On(this.SourceTable, (subcontract, subcontractItem) => (subcontractItem.SubcontractSdbId == subcontract.ServiceDbId && subcontractItem.OrganizationId == subcontract.OrganizationId));
            var conformedSubcontract = this.ConformedTableFor<Core.ConformedDbModels.Subcontract>(subContract);
            this.SourceField(conformedSubcontract, a => a.Id).IsEqualTo(b => b.SubContract_Id).IsUsedInChangeCompare();

            var costCodeJoin = this.LeftJoin<Models.CostCode>().On(this.SourceTable, (costCode, subcontractItem) => (subcontractItem.CostCodeSdbId == costCode.ServiceDbId && subcontractItem.OrganizationId == costCode.OrganizationId));
            // Unlike the purchase order and change order line mappings, the conformed cost code
            // and cost type lookups here are given JoinType.Left rather than Inner.
            var conformedCostCode = this.ConformedTableFor<Core.ConformedDbModels.CostCode>(costCodeJoin, SqlGenerator.FieldRelationships.Joins.JoinType.Left);
            this.SourceField(conformedCostCode, a => a.Id).IsEqualTo(b => b.CostCode_Id).IsUsedInChangeCompare();

            var costTypeJoin = this.LeftJoin<Models.CostType>().On(this.SourceTable, (costType, subcontractItem) => (subcontractItem.CostTypeSdbId == costType.ServiceDbId && subcontractItem.OrganizationId == costType.OrganizationId));
            var conformedCostType = this.ConformedTableFor<Core.ConformedDbModels.CostType>(costTypeJoin, SqlGenerator.FieldRelationships.Joins.JoinType.Left);
            this.SourceField(conformedCostType, a => a.Id).IsEqualTo(b => b.CostType_Id).IsUsedInChangeCompare();

            this.SourceField(a => a.LineNumber).IsEqualTo(b => b.Number).IsUsedInChangeCompare();
            this.SourceField(a => a.Description).IsEqualTo(b => b.Description).IsUsedInChangeCompare();
            this.SourceField(a => a.Notes).IsEqualTo(b => b.Notes).IsUsedInChangeCompare();
            // Amount takes the line's OriginalSubcontractAmount as stored, and nothing else is
            // added to it in this mapping.
            this.SourceField(a => a.OriginalSubcontractAmount).IsEqualTo(b => b.Amount).IsUsedInChangeCompare();


        }

    }


}
