/*
 * Maps conformed contract items onto destination contract item rows. DefineObjectRelationship
 * compares description, item number and unit of measure. It also compares the parent master
 * contract's keys, found by joining the item's contract within the same organization, and writes
 * start month and bill type. DefineObjectRelationshipForInsertsOnly sets every amount, unit,
 * price, percentage and rate column to zero for new rows. It fills company and tax group from the
 * company group configuration passed to either constructor.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;
using System;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
    public class ConformedContractItemToContractItem : ViewpointConformedToSdbRelationship<ContractItem, Models.ContractItem>
    {
        /// <summary>
        /// Set once by either constructor and read only in the insert-only definition. Both
        /// CompanyId and TaxGroup are taken from it, so it must not be null by then.
        /// </summary>
        Models.CompanyGroupConfiguration GroupConfig { get; }

        public ConformedContractItemToContractItem(
            int serviceId,
            Models.CompanyGroupConfiguration companyGroupConfig,
            int organizationId,
            SyncOptions syncOptions,
            AccountDbContext conformedContext = null)
            : base(
                  serviceId,
                  organizationId,
                  syncOptions,
                  conformedContext)
        {
            GroupConfig = companyGroupConfig;
        }

        public ConformedContractItemToContractItem(
            Models.CompanyGroupConfiguration companyGroupConfig,
            ISqlGeneratorExecutionContext executionContext,
            ITableProvider tableProvider,
            AccountDbContext conformedContext,
            ViewpointContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
            GroupConfig = companyGroupConfig;
        }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            // Base insert-only definitions run first. Without this call they would be lost for new
            // items.
            base.DefineObjectRelationshipForInsertsOnly();

            // All seventeen money, unit, price, percentage and rate columns start at zero on
            // insert. None of them is mapped in DefineObjectRelationship, so a new item carries no
            // amounts from the source row.
            DestinationField(x => x.OrigContractAmt, false).TransformsDirectlyTo(0);
            DestinationField(x => x.OrigContractUnits, false).TransformsDirectlyTo(0);
            DestinationField(x => x.OrigUnitPrice, false).TransformsDirectlyTo(0);
            DestinationField(x => x.ContractAmt, false).TransformsDirectlyTo(0);
            DestinationField(x => x.ContractUnits, false).TransformsDirectlyTo(0);
            DestinationField(x => x.CurrentRetainageAmount, false).TransformsDirectlyTo(0);
            DestinationField(x => x.UnitPrice, false).TransformsDirectlyTo(0);
            DestinationField(x => x.BilledAmt, false).TransformsDirectlyTo(0);
            DestinationField(x => x.BilledUnits, false).TransformsDirectlyTo(0);
            DestinationField(x => x.ReceivedAmt, false).TransformsDirectlyTo(0);
            DestinationField(x => x.BillOriginalUnits, false).TransformsDirectlyTo(0);
            DestinationField(x => x.BillOriginalAmt, false).TransformsDirectlyTo(0);
            DestinationField(x => x.BillCurrentUnits, false).TransformsDirectlyTo(0);
            DestinationField(x => x.BillUnitPrice, false).TransformsDirectlyTo(0);
            DestinationField(x => x.BillCurrentAmount, false).TransformsDirectlyTo(0);
            DestinationField(x => x.RetainagePercentage, false).TransformsDirectlyTo(0);
            DestinationField(x => x.MarkUpRate, false).TransformsDirectlyTo(0);
            // Company and TaxGroup come from GroupConfig.
            DestinationField(x => x.Company, false).TransformsDirectlyTo(GroupConfig.CompanyId);
            DestinationField(x => x.TaxGroup, false).TransformsDirectlyTo(GroupConfig.TaxGroup);
        }

        public override void DefineObjectRelationship()
        {
            // Only the first 60 characters of Description are compared and written. Two
            // descriptions that differ only after character 60 therefore count as unchanged.
            SourceField(a => a.Description.Substring(0, 60))
                .IsEqualTo(b => b.Description)
                .IsUsedInChangeCompare();

            SourceField(a => a.Number)
                .IsEqualTo(b => b.ItemNumber)
                .IsUsedInChangeCompare();

            // StartMonth takes StartDate, or the date of the run when StartDate is null. For
            // example, a null StartDate on a run day writes that day. Like the change order's
            // ApprovalDate fallback, this mapping carries no change-compare flag.
            DestinationField(x => x.StartMonth, false).From(SourceTable, src => src.StartDate ?? DateTime.Today);

            // BillType is copied straight across and is also left out of the change compare.
            DestinationField(x => x.BillType, false).From(SourceTable, src => src.BillType);

            SourceField(a => a.UnitOfMeasure)
                .IsEqualTo(b => b.UnitOfMeasure)
                .IsUsedInChangeCompare();

            // The item's contract must match on both Id and Organization_Id. An inner join keeps
            // only items that find such a contract.
            var parentJoin =
               InnerJoin<Contract>().On<ContractItem>(
                   SourceTable,
                   (contract, item) => contract.Id == item.Contract_Id && contract.Organization_Id == item.Organization_Id);
            // The master contract row found through that join supplies MasterContractSdbId and
            // ContractCode, both in the change compare.
            var parentItem = SdbTableFor<Models.MasterContract>(parentJoin, JoinType.Inner);

            SourceField(parentItem, a => a.ServiceDbId)
                .IsEqualTo(b => b.MasterContractSdbId)
                .IsUsedInChangeCompare();

            SourceField(parentItem, a => a.ContractNumber)
                .IsEqualTo(b => b.ContractCode)
                .IsUsedInChangeCompare();
        }
    }
}
