/*
 * Maps a Subcontract row onto the conformed Subcontract model for the sync SQL generator. Dates,
 * text, number, retention and status map field to field, and three joins turn the subcontract's
 * vendor, job and job phase keys into the ids of their conformed records. Every mapping is flagged
 * IsUsedInChangeCompare, so a change in any mapped source value, the resolved foreign ids
 * included, counts when records are compared.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Partners.Sage100Contractor.Models;

using SqlGenerator;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Conformed
{
  public class SubcontractToConformedSubcontract : Sage100ContractorConformedRelationship<Subcontract, PriviNia.Core.ConformedDbModels.Subcontract>
  {
    public SubcontractToConformedSubcontract(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext)
      : base(serviceId, organizationId, syncOptions, conformedContext)
    { }

    public override void DefineObjectRelationship()
    {
      // NOTE: Call base first, because some of what it sets up in this object
      // The Base Relationship configures DB Upload, so make sure to call sync methods AFTER base call
      base.DefineObjectRelationship();

      // Source and conformed names differ: ActualStartDate and ActualFinishDate become StartDate
      // and EndDate, Description becomes Title, and Notes becomes Description.
      this.SourceField(subcontract => subcontract.ActualStartDate).IsEqualTo(conformedSubcontract => conformedSubcontract.StartDate).IsUsedInChangeCompare();
      this.SourceField(subcontract => subcontract.ActualFinishDate).IsEqualTo(conformedSubcontract => conformedSubcontract.EndDate).IsUsedInChangeCompare();
      this.SourceField(subcontract => subcontract.Description).IsEqualTo(conformedSubcontract => conformedSubcontract.Title).IsUsedInChangeCompare();
      this.SourceField(subcontract => subcontract.Notes).IsEqualTo(conformedSubcontract => conformedSubcontract.Description).IsUsedInChangeCompare();
      this.SourceField(subcontract => subcontract.SubcontractNumber).IsEqualTo(conformedSubcontract => conformedSubcontract.Number).IsUsedInChangeCompare();
      this.SourceField(subcontract => subcontract.Retention).IsEqualTo(conformedSubcontract => conformedSubcontract.RetainageAmount).IsUsedInChangeCompare();

      // Status is mapped through its ToString() text rather than its raw value.
      this.SourceField(subcontract => subcontract.Status.ToString()).IsEqualTo(conformedSubcontract => conformedSubcontract.Status).IsUsedInChangeCompare();

      // The join matches ServiceDbId and OrganizationId together, so a subcontract only links to a
      // vendor of its own organization; ConformedTableFor then gives the conformed Vendor table
      // reached through that join, whose Id fills Vendor_Id.
      var vendorJoin = this.InnerJoin<Vendor>().On<Subcontract>(this.SourceTable, (vendor, subcontract) => vendor.ServiceDbId == subcontract.VendorSdbId && vendor.OrganizationId == subcontract.OrganizationId);
      var conformedVendor = this.ConformedTableFor<PriviNia.Core.ConformedDbModels.Vendor>(vendorJoin);
      this.SourceField(conformedVendor, ven => ven.Id).IsEqualTo(conformedSubcontract => conformedSubcontract.Vendor_Id).IsUsedInChangeCompare();

      // Same pattern for the job, whose conformed record is a Project, filling Project_Id.
      var jobJoin = this.InnerJoin<Job>().On<Subcontract>(this.SourceTable, (job, subcontract) => job.ServiceDbId == subcontract.JobSdbId && job.OrganizationId == subcontract.OrganizationId);
      var conformedJob = this.ConformedTableFor<PriviNia.Core.ConformedDbModels.Project>(jobJoin);
      this.SourceField(conformedJob, proj => proj.Id).IsEqualTo(conformedSubcontract => conformedSubcontract.Project_Id).IsUsedInChangeCompare();

      // And for the job phase through JobPhaseSdbId, filling Sage100JobPhase_Id.
      var jobPhaseJoin = this.InnerJoin<JobPhase>().On<Subcontract>(this.SourceTable, (jobPhase, subcontract) => jobPhase.ServiceDbId == subcontract.JobPhaseSdbId && jobPhase.OrganizationId == subcontract.OrganizationId);
      var conformedJobPhase = this.ConformedTableFor<PriviNia.Core.ConformedDbModels.Sage100JobPhase>(jobPhaseJoin);
      this.SourceField(conformedJobPhase, jobPhase2 => jobPhase2.Id).IsEqualTo(conformedSubcontract => conformedSubcontract.Sage100JobPhase_Id).IsUsedInChangeCompare();
    }
  }
}
