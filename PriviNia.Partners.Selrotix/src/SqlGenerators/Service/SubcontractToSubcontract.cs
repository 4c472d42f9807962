/*
 * Maps conformed subcontract rows onto Viewpoint subcontract records for the SQL generator by
 * declaring joins, field pairings and a status CASE. Either constructor fills Options from the
 * subcontract sync options and Groups from the company configuration, and both are read later when
 * the relationship is defined. DefineObjectRelationshipForInsertsOnly adds the project-to-job
 * lookup and the company columns that are set on insert. DefineObjectRelationship pairs the vendor
 * and descriptive fields, marks each pairing for change comparison, and turns the conformed status
 * text into a SubcontractStatus through the configured maps, with Pending as the fallback.
 */
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ServiceDatabase;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.ConfigModels;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;
using Subcontract = PriviNia.Partners.Selrotix.Models.Subcontract;
using Vendor = PriviNia.Partners.Selrotix.Models.Vendor;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
    public class SubcontractToSubcontract : ViewpointConformedToSdbRelationship<Core.ConformedDbModels.Subcontract, Models.Subcontract>
    {
        /// <summary>
        /// Status maps read when the status CASE is built; null is allowed and leaves only the
        /// Pending branches.
        /// </summary>
        public ConfigModels.SubcontractSyncOptions.SubcontractStatusMap[] Options { get; }
        private Models.CompanyGroupConfiguration Groups { get; }
        
        public SubcontractToSubcontract(int serviceId, int organizationId, Models.CompanyGroupConfiguration groups, SubcontractSyncOptions syncOptions, Core.AccountDbContext conformedContext = null) 
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
            // syncOptions must not be null here, since its SubcontractStatusMaps is read directly.
            Options = syncOptions.SubcontractStatusMaps;
            Groups = groups;
        }

        public SubcontractToSubcontract(Models.CompanyGroupConfiguration companyConfiguration, ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider , Core.AccountDbContext conformedContext, ViewpointContext sdbContext) 
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
            Groups = companyConfiguration;
            // The cast throws InvalidCastException unless the execution context carries
            // SubcontractSyncOptions.
            Options = ((ConfigModels.SubcontractSyncOptions)executionContext.SyncOptions).SubcontractStatusMaps;
        }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            // The base mappings are kept, and the insert-only job join is added after them.
            base.DefineObjectRelationshipForInsertsOnly();
            
            // Matching on Organization_Id as well as Id keeps a subcontract from joining a project
            // that belongs to another organization.
            var projectJoin = InnerJoin<Project>()
                .On<Core.ConformedDbModels.Subcontract>(SourceTable, (j, s) => j.Organization_Id == s.Organization_Id
                                        && j.Id == s.Project_Id);
            // Being an inner join, a subcontract without a matching project and Job record yields
            // no row for the insert-only mapping.
            var jobTable = SdbTableFor<Job>(projectJoin, JoinType.Inner);

            //This is just an inner join for getting Job Information for InsertsOnly
            SourceField<Job>(jobTable, c => c.ServiceDbId).IsEqualTo(b => b.JobSdbId);
            // The job's Company feeds both SubcontractCompany and JobCompany, so on insert the two
            // columns always hold the same value.
            SourceField<Job>(jobTable, c => c.Company).IsEqualTo(b => b.SubcontractCompany);
            SourceField<Job>(jobTable, c => c.Company).IsEqualTo(b => b.JobCompany);
            SourceField<Job>(jobTable, c => c.JobCode).IsEqualTo(b => b.JobCode);

            // Company is the constant Groups.CompanyId for every row, whatever the job's company
            // is.
            DestinationField(a => a.Company).TransformsDirectlyTo(Groups.CompanyId);
        }

        public override void DefineObjectRelationship()
        {
            // Vendor is matched by organization and Vendor_Id, and the inner join drops
            // subcontracts with no matching vendor.
            var vendorJoin = InnerJoin<Core.ConformedDbModels.Vendor>()
                         .On<Core.ConformedDbModels.Subcontract>(SourceTable, (v, s) => v.Organization_Id == s.Organization_Id
                                                   && v.Id == s.Vendor_Id);
            var vendorTable = SdbTableFor<Vendor>(vendorJoin, JoinType.Inner);

            SourceField<Vendor>(vendorTable, c => c.ServiceDbId).IsEqualTo(b => b.VendorSdbId).IsUsedInChangeCompare();
            SourceField<Vendor>(vendorTable, c => c.Group).IsEqualTo(b => b.VendorGroup).IsUsedInChangeCompare();
            SourceField<Vendor>(vendorTable, c => c.Code).IsEqualTo(b => b.VendorCode).IsUsedInChangeCompare();

            SourceField(a => a.Description).IsEqualTo(b => b.Description).IsUsedInChangeCompare();
            SourceField(sub => sub.ComplianceGroup).IsEqualTo(b => b.ComplianceGroup).IsUsedInChangeCompare();
            SourceField(a => a.StartDate).IsEqualTo(b => b.StartDate).IsUsedInChangeCompare();
            SourceField(a => a.Notes).IsEqualTo(b => b.Notes).IsUsedInChangeCompare();
            SourceField(a => a.Number).IsEqualTo(b => b.SubcontractNumber).IsUsedInChangeCompare();
            // A null RetainagePercent or RetainageAmount is written and compared as 0; for
            // example, a null percent yields MaxRetainagePercent 0.
            SourceField(a => a.RetainagePercent ?? 0).IsEqualTo(b => b.MaxRetainagePercent).IsUsedInChangeCompare();
            SourceField(a => a.RetainageAmount ?? 0).IsEqualTo(b => b.MaxRetainageAmount).IsUsedInChangeCompare();
            SourceField(s => s.Inclusions).IsEqualTo(s=>s.Inclusions).IsUsedInChangeCompare(); 
            SourceField(s => s.Exclusions).IsEqualTo(s => s.Exclusions).IsUsedInChangeCompare(); 
            // A null Approved counts as true.
            SourceField(s => s.Approved ?? true).IsEqualTo(s => s.Approved).IsUsedInChangeCompare();

            SourceField(a => a.PostingDate).IsEqualTo(b => b.BatchDate).IsUsedInChangeCompare();
            // The literal "Pending" branch is added before any mapped branch, so a map whose
            // ConformedStatus is "Pending" follows it in the CASE.
            var status = DestinationField(b => b.Status)
                .Case()
                .When<Core.ConformedDbModels.Subcontract>(SourceTable, sc => sc.Status == "Pending")
                .Then(Models.SubcontractStatus.Pending);

            // With no maps configured, every status resolves to Pending, either through the first
            // branch or through Else.
            if (Options != null)
                foreach (var subcontractStatusMap in Options)
                {
                    // Each foreach iteration has its own subcontractStatusMap variable, so every
                    // branch captures its own map and not the last one.
                    status.When<Core.ConformedDbModels.Subcontract>(SourceTable, s =>
                            s.Status == subcontractStatusMap.ConformedStatus)
                        .Then(subcontractStatusMap.SubcontractStatus);
                }

            // Statuses that match no branch, including a null status, become Pending, and the
            // result takes part in change comparison.
            status.Else(Models.SubcontractStatus.Pending)
                .IsUsedInChangeCompare();
        }
    }
}
