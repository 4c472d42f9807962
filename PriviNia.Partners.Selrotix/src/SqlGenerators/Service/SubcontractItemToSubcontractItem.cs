/*
 * Maps conformed subcontract items onto the partner's SubcontractItem rows in two parts.
 * DefineObjectRelationship holds pairings flagged for change comparison. It links each item to a
 * job phase through the conformed cost code and to a cost type through the conformed cost type,
 * then copies description, unit, quantity, unit cost and amount.
 * DefineObjectRelationshipForInsertsOnly adds fields set only when a row is created. These are the
 * subcontract keys, company and vendor group from the CompanyGroupConfiguration given at
 * construction, and zero for retainage, cost, invoice and tax columns.
 */
using PriviNia.Core;
using ConformedSubcontractItem = PriviNia.Core.ConformedDbModels.SubcontractItem;
using SdbSubcontractItem = PriviNia.Partners.Selrotix.Models.SubcontractItem;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;
using ViewpointCostType = PriviNia.Partners.Selrotix.Models.CostType;
using jobPhase = PriviNia.Partners.Selrotix.Models.JobPhase;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
    /// <summary>
    /// Both constructors store the group configuration; only the insert-only definitions read it.
    /// </summary>
    public class SubContractItemToSubcontractItem
        : ViewpointConformedToSdbRelationship<ConformedSubcontractItem, SdbSubcontractItem>
    {
        /// <summary>
        /// The insert-only mapping reads it for company and vendor group values.
        /// </summary>
        private CompanyGroupConfiguration CompanyGroupConfiguration { get; }

        /// <summary>
        /// Base setup comes from service, organization and sync options; conformedContext may stay
        /// null.
        /// </summary>
        public SubContractItemToSubcontractItem(CompanyGroupConfiguration groupConfig, int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) 
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
            CompanyGroupConfiguration = groupConfig;
        }

        /// <summary>
        /// Variant taking an existing execution context, table provider and both database contexts,
        /// passed to the base as is.
        /// </summary>
        public SubContractItemToSubcontractItem(CompanyGroupConfiguration groupConfig, ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext) 
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
            CompanyGroupConfiguration = groupConfig;
        }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            // Runs the base class's insert-only definitions before adding the ones below.
            base.DefineObjectRelationshipForInsertsOnly();

            // Inner join on organization and id ties the item to its conformed subcontract through
            // SubContract_Id; the partner Subcontract table is then requested as a left join from
            // it.
            TableJoinWithPredicate<Core.ConformedDbModels.Subcontract, ConformedSubcontractItem> joinToSubcontract = InnerJoin<Core.ConformedDbModels.Subcontract>().On<ConformedSubcontractItem>(SourceTable,
                (order, item) => order.Organization_Id == item.Organization_Id &&
                                 order.Id == item.SubContract_Id);

            ITable<Models.Subcontract> subcontract = SdbTableFor<Models.Subcontract>(joinToSubcontract, JoinType.Left);

           
            SourceField(subcontract, so => so.ServiceDbId).IsEqualTo(b => b.SubcontractSdbId);
            SourceField(subcontract, so => so.SubcontractNumber).IsEqualTo(b => b.SubcontractNumber);
            // Company, JobCompany and GeneralLedgerCompany all take the configured CompanyId, so
            // inserted items share that one company value.
            DestinationField(b => b.Company, false).TransformsDirectlyTo(CompanyGroupConfiguration.CompanyId);
            SourceField(b => b.Number).IsEqualTo(b => b.SubcontractItemNumber);
            // Numeric columns with no conformed source start at zero, for example retainage
            // percentages, current and invoiced amounts, stored materials and the tax figures.
            DestinationField(b => b.AddOnPercentage, false).TransformsDirectlyTo(0);
            DestinationField(b => b.JobCompany, false).TransformsDirectlyTo(CompanyGroupConfiguration.CompanyId);
            DestinationField(b => b.GeneralLedgerCompany, false).TransformsDirectlyTo(CompanyGroupConfiguration.CompanyId);
            DestinationField(b => b.WorkCompleteRetPercentage, false).TransformsDirectlyTo(0);
            DestinationField(b => b.StoreMaterialsRetPercentage, false).TransformsDirectlyTo(0);
            // VendorGroup comes from the same configuration as the company values.
            DestinationField(b => b.VendorGroup, false).TransformsDirectlyTo(CompanyGroupConfiguration.VendorGroup);
            DestinationField(b => b.CurrentUnits, false).TransformsDirectlyTo(0);
            DestinationField(b => b.CurrentUnitCost, false).TransformsDirectlyTo(0);
            DestinationField(b => b.CurrentCost, false).TransformsDirectlyTo(0);
            DestinationField(b => b.StoredMatls, false).TransformsDirectlyTo(0);
            DestinationField(b => b.InvoicedUnits, false).TransformsDirectlyTo(0);
            DestinationField(b => b.InvoicedCost, false).TransformsDirectlyTo(0);
            DestinationField(b => b.OriginalTax, false).TransformsDirectlyTo(0);
            DestinationField(b => b.CurrentTax, false).TransformsDirectlyTo(0);
            DestinationField(b => b.InvoicedTax, false).TransformsDirectlyTo(0);
            DestinationField(b => b.JobCostCommitedTax, false).TransformsDirectlyTo(0);
            DestinationField(b => b.TaxRate, false).TransformsDirectlyTo(0);
            DestinationField(b => b.GSTRate, false).TransformsDirectlyTo(0);
            DestinationField(b => b.JobCostRemainingCommitedTax, false).TransformsDirectlyTo(0);
        }

        /// <summary>
        /// Every pairing here is flagged for change comparison, except the constant
        /// SubcontractItemType.
        /// </summary>
        public override void DefineObjectRelationship()
        {
            // Cost code is matched by organization and CostCode_Id, then the partner JobPhase
            // table is requested as a left join from it; that row supplies the phase and job ids,
            // the job and phase codes, and the phase group.
            TableJoinWithPredicate<CostCode, ConformedSubcontractItem> joinToJobPhaseSQ = InnerJoin<CostCode>().On<ConformedSubcontractItem>(SourceTable, (cost, item) => cost.Organization_Id == item.Organization_Id &&
                                                                                                                        cost.Id == item.CostCode_Id);

            ITable<jobPhase> jobPhase = SdbTableFor<jobPhase>(joinToJobPhaseSQ, JoinType.Left);


            SourceField(jobPhase, cc => cc.ServiceDbId)
                .IsEqualTo(b => b.JobPhaseSdbId)
                .IsUsedInChangeCompare();

            SourceField(jobPhase, cc => cc.Job_ServiceDbId)
                .IsEqualTo(b => b.JobSdbId)
                .IsUsedInChangeCompare();

            SourceField(jobPhase, cc => cc.JobCode)
                .IsEqualTo(b => b.JobCode)
                .IsUsedInChangeCompare();

            SourceField(jobPhase, cc => cc.PhaseCode)
                .IsEqualTo(b => b.PhaseCode)
                .IsUsedInChangeCompare();

            SourceField(jobPhase, jp => jp.Group)
                .IsEqualTo(b => b.PhaseGroup)
                .IsUsedInChangeCompare();
            // Same pattern for cost type: join on organization and CostType_Id, then a left join
            // to the partner cost type, whose reference id becomes CostTypeCode.
            TableJoinWithPredicate<Core.ConformedDbModels.CostType, ConformedSubcontractItem> joinToCostTypeSQ = InnerJoin<Core.ConformedDbModels.CostType>().On<ConformedSubcontractItem>(SourceTable, (cost, item) => cost.Organization_Id == item.Organization_Id &&
                                                                                                                                              cost.Id == item.CostType_Id);
            
            ITable<ViewpointCostType> cost = SdbTableFor<ViewpointCostType>(joinToCostTypeSQ, JoinType.Left);

            SourceField(cost, ct => ct.ServiceDbId)
                .IsEqualTo(b => b.CostTypeSdbId)
                .IsUsedInChangeCompare();
            SourceField(cost, ct => ct.CostTypeReferenceId)
                .IsEqualTo(b => b.CostTypeCode)
                .IsUsedInChangeCompare();
            
            SourceField(a => a.Description).IsEqualTo(b => b.Description).IsUsedInChangeCompare();
            SourceField(a => a.UnitOfMeasure).IsEqualTo(b => b.UnitOfMeasureAbbrev).IsUsedInChangeCompare();
            // Quantity, UnitCost and Amount fill the Original columns; the Current and Invoiced
            // columns are only set, to zero, on insert.
            SourceField(a => a.Quantity).IsEqualTo(b => b.OriginalUnits).IsUsedInChangeCompare();
            SourceField(a => a.UnitCost).IsEqualTo(b => b.OriginalUnitCost).IsUsedInChangeCompare();
            SourceField(a => a.Amount).IsEqualTo(b => b.OriginalCost).IsUsedInChangeCompare();
            // Every item is typed Regular.
            DestinationField(b => b.SubcontractItemType, false).TransformsDirectlyTo(SubContractItemType.Regular);

            // The same Number that sets SubcontractItemNumber on insert also fills InsertOrder
            // here.
            SourceField(b => b.Number).IsEqualTo(b => b.InsertOrder)
                .IsUsedInChangeCompare();

        }
    }
}
