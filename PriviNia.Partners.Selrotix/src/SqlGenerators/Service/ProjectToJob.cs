/*
 * Maps conformed Project rows onto Viewpoint Job rows through the SqlGenerator fluent API
 * inherited from ViewpointConformedToSdbRelationship. DefineObjectRelationship filters source
 * projects, pairs project fields with job fields, and marks most of those pairs for change
 * comparison. It also reaches the MasterContract linked to the same project so the job can carry
 * that contract's ServiceDbId. DefineObjectRelationshipForInsertsOnly keeps the base class's
 * insert definitions and adds constant values plus the company id from CompanyConfig.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.ConfigModels.ServiceSync;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;


namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
    public class ProjectToJob : ViewpointConformedToSdbRelationship<Project, Job>
    {
        public ProjectToJobSyncOptions SyncOptions { get; }
        /// <summary>
        /// Supplies the company id used for inserts. Both constructors require it, and it is never
        /// replaced afterward.
        /// </summary>
        private CompanyGroupConfiguration CompanyConfig { get; }

        public ProjectToJob(int serviceId, int organizationId, CompanyGroupConfiguration companyConfig, ProjectToJobSyncOptions syncOptions, AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
            SyncOptions = syncOptions;
            CompanyConfig = companyConfig;
        }

        public ProjectToJob(CompanyGroupConfiguration companyConfig, ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext)
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
            // The execution context exposes its options through a general property, so this cast
            // throws InvalidCastException if the context was built with any other options type.
            SyncOptions = (ProjectToJobSyncOptions) executionContext.SyncOptions;
            CompanyConfig = companyConfig;
        }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            // The base class's insert definitions are kept by calling it before the fields below
            // are added.
            base.DefineObjectRelationshipForInsertsOnly();
            // When Active is true the status is 1. When it is false, or null where Active is
            // nullable, the status is 2. Unlike the constants that follow, the status is also
            // compared for changes.
            DestinationField(t => t.JobStatus).Case().When(SourceTable, s => s.Active == true).Then(1).Else(2).IsUsedInChangeCompare();
            // The constants below give fixed values to amounts, rates and flags. IsJob is the only
            // one set to 1; the others get 0 or the configured company id.
            DestinationField(job => job.MarkupDiscountRate).TransformsDirectlyTo(0);
            DestinationField(job => job.MinProjecectionPercent).TransformsDirectlyTo(0);
            DestinationField(job => job.IsJob).TransformsDirectlyTo(1);
            DestinationField(job => job.JobPhasesLocked).TransformsDirectlyTo(0);
            DestinationField(job => job.Company).TransformsDirectlyTo(CompanyConfig.CompanyId);
            DestinationField(job => job.OrigContractAmt).TransformsDirectlyTo(0);
            DestinationField(job => job.BilledAmt).TransformsDirectlyTo(0);
            DestinationField(job => job.ReceivedAmt).TransformsDirectlyTo(0);
            DestinationField(job => job.CurrentRetainAmt).TransformsDirectlyTo(0);
            DestinationField(job => job.IsSelectedForSync).TransformsDirectlyTo(0);
        }

        public override void DefineObjectRelationship()
        {
            // The trimmed number fills both CleanJobCode and JobCode. Only CleanJobCode takes part
            // in change comparison, so a difference that appears only in JobCode is not compared.
            SourceField(t => t.Number.Trim()).IsEqualTo(t => t.CleanJobCode).IsUsedInChangeCompare();
            SourceField(t => t.Number.Trim()).IsEqualTo(t => t.JobCode);
            // Rows with a null or empty Number are excluded. A number made only of spaces still
            // passes this filter and trims to an empty code.
            SourceWhere(s => !string.IsNullOrEmpty(s.Number));
            // Name is preferred, and Description is used only when Name is null.
            // ProjectToMasterContract uses the opposite order.
            SourceField(s => s.Name ?? s.Description).IsEqualTo(t => t.Description).IsUsedInChangeCompare();
            SourceField(s => s.StartDate).IsEqualTo(t => t.StartMonth).IsUsedInChangeCompare();
            SourceField(s => s.ProjectedEndDate).IsEqualTo(t => t.ProjCloseDate).IsUsedInChangeCompare();
            SourceField(s => s.EndDate).IsEqualTo(t => t.ActualCloseDate).IsUsedInChangeCompare();
            // A missing contract amount is written as 0, so a null amount and a zero amount
            // compare as equal.
            SourceField(s => (s.ContractAmount ?? 0)).IsEqualTo(t => t.ContractAmt).IsUsedInChangeCompare();
            SourceField(project => project.LiabilityTemplate).IsEqualTo(job => job.LiabilityTemplate).IsUsedInChangeCompare();
            // The billing address fields feed the job's mailing address, and the shipping fields
            // feed its shipping address.
            SourceField(t => t.BillingAddress.Address1).IsEqualTo(t => t.MailingAddress1).IsUsedInChangeCompare();
            SourceField(t => t.BillingAddress.Address2).IsEqualTo(t => t.MailingAddress2).IsUsedInChangeCompare();
            SourceField(t => t.BillingAddress.City).IsEqualTo(t => t.MailingCity).IsUsedInChangeCompare();
            SourceField(t => t.BillingAddress.Country).IsEqualTo(t => t.MailingCountry).IsUsedInChangeCompare();
            SourceField(t => t.BillingAddress.State).IsEqualTo(t => t.MailingState).IsUsedInChangeCompare();
            SourceField(t => t.BillingAddress.Zip).IsEqualTo(t => t.MailingZipCode).IsUsedInChangeCompare();
            SourceField(t => t.ShippingAddress.Address1).IsEqualTo(t => t.ShippingAddress1).IsUsedInChangeCompare();
            SourceField(t => t.ShippingAddress.Address2).IsEqualTo(t => t.ShippingAddress2).IsUsedInChangeCompare();
            SourceField(t => t.ShippingAddress.City).IsEqualTo(t => t.ShippingCity).IsUsedInChangeCompare();
            SourceField(t => t.ShippingAddress.Country).IsEqualTo(t => t.ShippingCountry).IsUsedInChangeCompare();
            SourceField(t => t.ShippingAddress.State).IsEqualTo(t => t.ShippingState).IsUsedInChangeCompare();
            SourceField(t => t.ShippingAddress.Zip).IsEqualTo(t => t.ShippingZipCode).IsUsedInChangeCompare();
            // Resolves the Viewpoint MasterContract tied to the project source table, so the
            // contract's ServiceDbId can be copied into the job.
            var contract = SdbTableFor<MasterContract>(SourceTable);
            SourceField<MasterContract>(contract, x => x.ServiceDbId).IsEqualTo(vpJob => vpJob.MasterContractSdbId).IsUsedInChangeCompare();
        }
    }
}
