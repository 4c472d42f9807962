/*
 * Maps Sage 100 Contractor budget-and-subcontract change detail rows onto conformed change order
 * items. Each source line is joined to its change order, subcontract, subcontract line, vendor,
 * cost code and cost type, and the conformed Id of each match is taken as a foreign key. Every
 * lookup uses the same two steps: join the Sage table on its service id plus OrganizationId, then
 * join that to the matching conformed table and map its Id. Plain fields such as date, notes,
 * description and the budget changes are copied directly, and every mapping is flagged for change
 * comparison.
 */
using System;
using System.Linq;
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Database;
using PriviNia.Partners.Sage100Contractor.Models;
using SqlGenerator.FieldRelationships.Joins;

using GS = System.Guid;
using GN = System.Nullable<System.Guid>;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Conformed
{
    // BudgetAndSubChangeDetail To BudgetAndSubChangeOrderItem
    public class BudgetAndSubChangeDetailToBudgetAndSubChangeOrderItem : Sage100ContractorConformedRelationship<BudgetAndSubChangeDetail, BudgetAndSubChangeOrderItem>
    {
        /// <summary>
        /// The service, organization, sync options and conformed context go straight to the base
        /// constructor; this class keeps no state of its own.
        /// </summary>
        public BudgetAndSubChangeDetailToBudgetAndSubChangeOrderItem(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext) 
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            // The base definitions run first, and the joins and field mappings below are added
            // after them.
            base.DefineObjectRelationship();

            // Lookup Sub Change Order ( Change Order )
            {
                // This is an inner join, so a detail line whose change order id and organization
                // match no change order is dropped rather than mapped with an empty key.
                var table = InnerJoin<ChangeOrder>().On<BudgetAndSubChangeDetail>(SourceTable, (change, line) => line.SdbChangeOrderId == change.ServiceDbId && line.OrganizationId == change.OrganizationId);
                // JoinType.Inner is passed only here. A change order with no conformed row
                // therefore also removes the line, while the other lookups use the default join
                // type.
                var conformedTable = ConformedTableFor<SubcontractChangeOrder>(table, JoinType.Inner);
                SourceField(conformedTable, src => src.Id).IsEqualTo(dest => dest.SubcontractChangeOrder_Id).IsUsedInChangeCompare();
            }

            // Lookup Subcontract
            {
                // This is a left join, so a line with no subcontract still maps and simply has no
                // Subcontract_Id match.
                var table = LeftJoin<Models.Subcontract>().On<BudgetAndSubChangeDetail>(SourceTable, (sub, line) => line.SubcontractSbdId == sub.ServiceDbId && line.OrganizationId == sub.OrganizationId);
                var conformedTable = ConformedTableFor<Core.ConformedDbModels.Subcontract>(table);
                SourceField(conformedTable, src => src.Id).IsEqualTo(dest => dest.Subcontract_Id).IsUsedInChangeCompare();
            }

            // Lookup SubcontractLineItem
            {
                var table = LeftJoin<SubcontractLineItem>().On<BudgetAndSubChangeDetail>(SourceTable, (subline, line) => line.SubcontractLineSdbId == subline.ServiceDbId && line.OrganizationId == subline.OrganizationId);
                var conformedTable = ConformedTableFor<SubcontractItem>(table);
                SourceField(conformedTable, src => src.Id).IsEqualTo(dest => dest.SubcontractItem_Id).IsUsedInChangeCompare();
            }

            // Lookup Vendor
            {
                // The vendor is matched by the line's VendorNumber against the vendor's
                // ServiceDbId, not by an SdbId field as in the other lookups.
                var table = LeftJoin<Models.Vendor>().On<BudgetAndSubChangeDetail>(SourceTable, (vendor, line) => line.VendorNumber == vendor.ServiceDbId && line.OrganizationId == vendor.OrganizationId);
                var conformedTable = ConformedTableFor<Core.ConformedDbModels.Vendor>(table);
                SourceField(conformedTable, src => src.Id).IsEqualTo(dest => dest.Vendor_Id).IsUsedInChangeCompare();
            }

            // The source Date is stored as ChangeDate. The three budget change fields that follow
            // map name for name.
            SourceField(src => src.Date).IsEqualTo(dest => dest.ChangeDate).IsUsedInChangeCompare();
            SourceField(src => src.Notes).IsEqualTo(dest => dest.Notes).IsUsedInChangeCompare();
            SourceField(src => src.BudgetAmountChange).IsEqualTo(dest => dest.BudgetAmountChange).IsUsedInChangeCompare();
            SourceField(src => src.BudgetUnitsChange).IsEqualTo(dest => dest.BudgetUnitsChange).IsUsedInChangeCompare();
            SourceField(src => src.BudgetHoursChange).IsEqualTo(dest => dest.BudgetHoursChange).IsUsedInChangeCompare();
            SourceField(src => src.Description).IsEqualTo(dest => dest.Description).IsUsedInChangeCompare();

            // Lookup CostCode ( CostCodes )
            {
                // The cost code and cost type lookups use the same left-join pattern, so a line
                // missing either one still maps.
                var table = LeftJoin<Models.CostCode>().On<BudgetAndSubChangeDetail>(SourceTable, (cost, line) => line.CostCodeSdbId == cost.ServiceDbId && line.OrganizationId == cost.OrganizationId);
                var conformedTable = ConformedTableFor<Core.ConformedDbModels.CostCode>(table);
                SourceField(conformedTable, src => src.Id).IsEqualTo(dest => dest.CostCode_Id).IsUsedInChangeCompare();
            }

            // Lookup CostType ( CostCodeTypes )
            {
                var table = LeftJoin<Models.CostType>().On<BudgetAndSubChangeDetail>(SourceTable, (type, line) => line.CostTypeSdbId == type.ServiceDbId && line.OrganizationId == type.OrganizationId);
                var conformedTable = ConformedTableFor<Core.ConformedDbModels.CostType>(table);
                SourceField(conformedTable, src => src.Id).IsEqualTo(dest => dest.CostType_Id).IsUsedInChangeCompare();
            }
        }
    }
}
