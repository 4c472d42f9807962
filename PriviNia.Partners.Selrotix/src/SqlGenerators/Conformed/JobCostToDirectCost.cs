/*
 * Turns each source JobCost row into a conformed DirectCost row. The row is inner-joined to its
 * Job and to its Vendor, each matched on organization plus service-database id. The conformed
 * Project and Vendor tables for those joins supply Project_Id and Vendor_Id. Four columns are
 * copied across, and DirectCostType is derived from the subcontractor flag through a CASE. Every
 * mapping is flagged with IsUsedInChangeCompare.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;
using JobCost = PriviNia.Partners.Selrotix.Models.JobCost;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    /// <summary>
    /// Maps source job cost records onto the conformed Direct Cost table.
    /// </summary>
    public class JobCostToDirectCost : ViewpointNonKeyIdRelationshipDefinitionBase<JobCost, DirectCost>
    {
        public JobCostToDirectCost(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId,
                organizationId, syncOptions, conformedContext)
        {

        }

        public JobCostToDirectCost(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext) : base(
           executionContext, tableProvider,
            conformedContext, sdbContext) { }
        public override void DefineObjectRelationship()
        {

            // OrganizationId is matched as well as ServiceDbId, so a job in another organization
            // that shares the id is never paired. Because this is an inner join, a cost whose
            // JobSdbId finds no job yields no row.
            var jobTable = InnerJoin<Job>().On<JobCost>(this.SourceTable,
                (job, estimate) => job.OrganizationId == estimate.OrganizationId && job.ServiceDbId == estimate.JobSdbId);

            var cpmpProject =
                ConformedTableFor<Project>(jobTable);
            SourceField(cpmpProject, x => x.Id)
                .IsEqualTo(b => b.Project_Id).IsUsedInChangeCompare();
             
            // The vendor join follows the same rule, so a cost with no matching vendor in its own
            // organization is also left out.
            var vendorTable = InnerJoin<Models.Vendor>().On<JobCost>(this.SourceTable,
                (ct, estimate) => ct.OrganizationId == estimate.OrganizationId && ct.ServiceDbId == estimate.VendorSdbId);

            var conformedVendor =
                ConformedTableFor<Core.ConformedDbModels.Vendor>(vendorTable);
            SourceField(conformedVendor, x => x.Id)
                .IsEqualTo(b => b.Vendor_Id).IsUsedInChangeCompare();

            SourceField(x => x.Description)
           .IsEqualTo(b => b.Description).IsUsedInChangeCompare();
            // APRef is stored as InvoiceNumber, and the two dates below land in differently named
            // columns.
            SourceField(x => x.APRef)
               .IsEqualTo(b => b.InvoiceNumber ).IsUsedInChangeCompare(); 
            SourceField(x => x.ActualDate)
               .IsEqualTo(b => b.DirectCostDate).IsUsedInChangeCompare(); 
            SourceField(x => x.PostedDate)
               .IsEqualTo(b => b.ReceivedDate).IsUsedInChangeCompare();

            // A true IsSubcontractorInvoice gives "subcontractor_invoice". False, or null if the
            // column allows it, falls to Else and gives "invoice".
            DestinationField(x => x.DirectCostType, false)
                .Case()
               .When<JobCost>(SourceTable, x => x.IsSubcontractorInvoice == true)
                   .Then("subcontractor_invoice")
               .Else("invoice").IsUsedInChangeCompare()
               ;
        }

    }
}
