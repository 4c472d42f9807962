/*
 * Maps a Sage 300 CRE job-cost commitment (JcmMasterCommitmentTm) onto a conformed Subcontract.
 * Plain columns are copied one to one. Each of the three foreign keys is resolved in two steps.
 * First, a left join goes from the commitment to the related source row: the vendor, the job or
 * the insurance coverage. Second, ConformedTableFor reaches the conformed row built from that
 * source row, and its Id is written into the Subcontract key.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Partners.Sage300Cre.Models.Insurance;
using PriviNia.Partners.Sage300Cre.Models.Timberline;
using System.Linq.Expressions;
using PriviNia.Core.ConformedDbModels;

namespace PriviNia.Partners.Sage300Cre.SqlGenerators.ToConformed
{
    public class Sage300CreCommitmentToSubcontract : Sage300SdbToConformedBase<JcmMasterCommitmentTm, Subcontract>
    {
        public Sage300CreCommitmentToSubcontract(int serviceId, int organizationId,
           SyncOptions syncOptions, AccountDbContext conformedContext = null
           ) : base(serviceId, organizationId, syncOptions, conformedContext)
        {

        }

        #region define relationship

        public override void DefineObjectRelationship()
        { 
            this.SourceField(s => s.Description)
                .IsEqualTo(d => d.Description).IsUsedInChangeCompare();
            // The commitment's source Id becomes the Subcontract Number.
            this.SourceField(s => s.Id)
                .IsEqualTo(d => d.Number).IsUsedInChangeCompare();
            this.SourceField(s => s.Commitment_Notes)
                .IsEqualTo(d => d.Notes).IsUsedInChangeCompare();
            this.SourceField(s => s.Scheduled_Start_Date)
                .IsEqualTo(d => d.StartDate).IsUsedInChangeCompare();
            this.SourceField(s => s.Scheduled_Completion_Date)
                .IsEqualTo(d => d.EndDate).IsUsedInChangeCompare();
            this.SourceField(s => s.Retainage_Percent)
                .IsEqualTo(d => d.RetainagePercent).IsUsedInChangeCompare();
            this.SourceField(s => s.Amount_Being_Retained)
                .IsEqualTo(d => d.RetainageAmount).IsUsedInChangeCompare();
            this.SourceField(s => s.Scope_of_Work)
                .IsEqualTo(d => d.Inclusions).IsUsedInChangeCompare();

            // The vendor match uses the generator's own OrganizationId rather than a column of the
            // commitment, so only vendors of the organization this instance was built for can
            // match. Because this is a left join, a commitment without a matching vendor still
            // produces a row.
            var vendorJoin = this.LeftJoin<ApmMasterVendorTm>().On<JcmMasterCommitmentTm>(
                 this.SourceTable,
                 (vendor, subcontract) => vendor.OrganizationId == OrganizationId && vendor.Id == subcontract.Vendor);
            // ConformedTableFor turns the joined source vendor into the conformed Vendor built
            // from it. Its Id, not the source vendor key, is what lands in Vendor_Id.
            var conformedVendor = this.ConformedTableFor<Vendor>(vendorJoin);
            this.SourceField<Vendor>(conformedVendor, s => s.Id)
            .IsEqualTo(d => d.Vendor_Id)
                .IsUsedInChangeCompare();

            // The job is resolved the same way and is also restricted to this generator's
            // OrganizationId. The conformed Project Id is written to Project_Id.
            var project = this.LeftJoin<JcmMasterJobTm>().On<JcmMasterCommitmentTm>(
                this.SourceTable,
                (job, subcontract) => job.OrganizationId == OrganizationId && job.Id == subcontract.Job);
            var conformedProject = this.ConformedTableFor<Project>(project);
            this.SourceField<Project>(conformedProject, s => s.Id)
            .IsEqualTo(d => d.Project_Id)
                .IsUsedInChangeCompare();

            // Unlike the two joins above, this one compares against the commitment's own
            // OrganizationId column. It also matches ServiceDbId with VendorInsuranceCoverageSdbId
            // rather than using a business key.
            var vendorInsuranceCoverageJoin = this.LeftJoin<VendorInsuranceCoverage>()
                .On<JcmMasterCommitmentTm>(this.SourceTable,
                (vendorInsuranceCoverage, subcontract) =>
                vendorInsuranceCoverage.OrganizationId == subcontract.OrganizationId
                && vendorInsuranceCoverage.ServiceDbId == subcontract.VendorInsuranceCoverageSdbId);

            var vendorInsuranceCoverageConformed = this.ConformedTableFor<VendorInsuranceCoverages>(vendorInsuranceCoverageJoin);
            this.SourceField<VendorInsuranceCoverages>(vendorInsuranceCoverageConformed, s => s.Id)
                .IsEqualTo(d => d.VendorInsuranceCoverages_Id).IsUsedInChangeCompare();

            // Deleted is written as a constant false for every row and is the only mapping here
            // not marked IsUsedInChangeCompare.
            this.DestinationField(d => d.Deleted)
                .TransformsDirectlyTo(false);
        }
        #endregion
    }
}
