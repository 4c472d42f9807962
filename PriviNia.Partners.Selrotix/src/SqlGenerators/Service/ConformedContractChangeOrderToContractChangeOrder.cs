/*
 * Maps conformed contract change orders onto destination change order rows.
 * DefineObjectRelationship pairs source fields with destination columns. It also reaches the
 * contract and job keys by joining the change order's contract and project within the same
 * organization. DefineObjectRelationshipForInsertsOnly adds fixed values that only new rows
 * receive. The company group configuration passed to either constructor supplies the company
 * written on insert.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;
using System;
using System.Data.Entity;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
    public class ConformedContractChangeOrderToContractChangeOrder : ViewpointConformedToSdbRelationship<ContractChangeOrder, Models.ContractChangeOrder>
    {
        /// <summary>
        /// Set once by either constructor and read only when insert values are defined. Neither
        /// constructor checks it for null, so a null config fails when CompanyId is read.
        /// </summary>
        Models.CompanyGroupConfiguration GroupConfig { get; }

        /// <summary>
        /// Builds from service, organization and sync options. The conformed context defaults to
        /// null and is handed to the base unchanged.
        /// </summary>
        public ConformedContractChangeOrderToContractChangeOrder(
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

        /// <summary>
        /// Second construction path, taking an execution context, a table provider and both
        /// database contexts that are already built.
        /// </summary>
        public ConformedContractChangeOrderToContractChangeOrder(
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
            // The base insert-only definitions come first, and these fixed values are added on top
            // of them. Leaving out this call would drop the base definitions for new rows.
            base.DefineObjectRelationshipForInsertsOnly();

            // New change orders get IntExt "E" and zero ChangeDays as constants, whatever the
            // source row holds.
            DestinationField(x => x.IntExt, false).TransformsDirectlyTo("E");
            DestinationField(x => x.ChangeDays, false).TransformsDirectlyTo(0);
            DestinationField(x => x.Company, false).TransformsDirectlyTo(GroupConfig.CompanyId);
        }

        public override void DefineObjectRelationship()
        {
            // The join requires both Id and Organization_Id to match, which keeps the contract
            // lookup inside the change order's own organization.
            var masterContractJoin =
                 InnerJoin<Contract>().On<ContractChangeOrder>(
                    SourceTable,
                    (contract, item) => contract.Id == item.Contract_Id && contract.Organization_Id == item.Organization_Id);
            // The destination master contract row is reached through that contract join. Its
            // ServiceDbId and ContractNumber feed ContractSdbId and ContractCode, and both are
            // part of the change compare.
            var masterContract = SdbTableFor<Models.MasterContract>(masterContractJoin, JoinType.Inner);

            SourceField(masterContract, a => a.ServiceDbId)
                 .IsEqualTo(b => b.ContractSdbId)
                 .IsUsedInChangeCompare();

            SourceField(masterContract, a => a.ContractNumber)
                .IsEqualTo(b => b.ContractCode)
                .IsUsedInChangeCompare();

            // The job follows the same pattern: the project is joined by id and organization, then
            // its destination Job row supplies JobSdbId and JobCode.
            var jobJoin =
                 InnerJoin<Project>().On<ContractChangeOrder>(
                    SourceTable,
                    (project, item) => project.Id == item.Project_Id && project.Organization_Id == item.Organization_Id);
            var job = SdbTableFor<Models.Job>(jobJoin, JoinType.Inner);

            SourceField(job, a => a.ServiceDbId)
                 .IsEqualTo(b => b.JobSdbId)
                 .IsUsedInChangeCompare();

            SourceField(job, a => a.JobCode)
                 .IsEqualTo(b => b.JobCode)
                 .IsUsedInChangeCompare();

            SourceField(a => a.NewCompletionDate)
                  .IsEqualTo(b => b.NewCmplDate)
                  .IsUsedInChangeCompare();

            // A missing approval date becomes the current time, so it is kept out of the change
            // compare to stop such rows showing as changed on every run.
            SourceField(a => a.ApprovalDate ?? DateTime.Now)
                  .IsEqualTo(b => b.ApprovalDate);

            SourceField(a => a.Notes)
                  .IsEqualTo(b => b.Notes)
                  .IsUsedInChangeCompare();

            SourceField(a => a.Description)
                  .IsEqualTo(b => b.Description)
                  .IsUsedInChangeCompare();

            // The change order's own Number is written to ApprovedChangeOrderNumber, not to a
            // column of the same name.
            SourceField(a => a.Number)
                  .IsEqualTo(b => b.ApprovedChangeOrderNumber)
                  .IsUsedInChangeCompare();
        }
    }
}
