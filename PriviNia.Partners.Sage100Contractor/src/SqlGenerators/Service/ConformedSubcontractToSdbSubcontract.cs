/*
 * Maps a conformed subcontract row to the Sage 100 Contractor subcontract model by declaring field
 * relationships inside DefineObjectRelationship, after the base definitions run. Plain fields are
 * copied by name pairs, the status text is turned into the enum through a case expression, and
 * approval is turned into a date. Vendor, job and job phase ids come from left joins to the
 * conformed tables, followed by a lookup of each joined row's ServiceDbId. Totals and flags are
 * hard-set to zero. Only the fields marked IsUsedInChangeCompare take part in change comparison,
 * so number, status, approval date and the zeroed fields never do.
 */
using System;
using System.Linq;
using PriviNia.Partners.Sage100Contractor.Models;
using PriviNia.Core.ConformedDbModels;
using GnetLogger;
using PriviNia.Core.ConfigModels.Synchronizer;
using AutoMapper.Configuration;
using SqlGenerator.FieldRelationships.Joins;
using Subcontract = PriviNia.Core.ConformedDbModels.Subcontract;
using Vendor = PriviNia.Core.ConformedDbModels.Vendor;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Service
{
	public class ConformedSubcontractToSdbSubcontract : Sage100ContractorServiceRelationship<Subcontract, Partners.Sage100Contractor.Models.Subcontract>
	{
		public ConformedSubcontractToSdbSubcontract(int serviceId, int organizationId, SyncOptions syncOptions) : base(serviceId, organizationId, syncOptions)
		{
			
		}

		public override void DefineObjectRelationship()
		{
			// Runs the base relationship definitions first, so the fields below are added on top
			// of whatever the base class sets up.
			base.DefineObjectRelationship();

			//MAIN
			this.SourceField(src => src.Number).IsEqualTo(dest => dest.SubcontractNumber);

			// The status text is matched against each enum name, so "Closed" becomes Closed. Any
			// other text, including null, fails every equality and falls to Bid.
			this.DestinationField(dest => dest.Status, false).Case()
				.When(this.SourceTable, src => src.Status == SubcontractStatus.Bid.ToString()).Then(SubcontractStatus.Bid)
				.When(this.SourceTable, src => src.Status == SubcontractStatus.Refused.ToString()).Then(SubcontractStatus.Refused)
				.When(this.SourceTable, src => src.Status == SubcontractStatus.Contract.ToString()).Then(SubcontractStatus.Contract)
				.When(this.SourceTable, src => src.Status == SubcontractStatus.Current.ToString()).Then(SubcontractStatus.Current)
				.When(this.SourceTable, src => src.Status == SubcontractStatus.Conmplete.ToString()).Then(SubcontractStatus.Conmplete)
				.When(this.SourceTable, src => src.Status == SubcontractStatus.Closed.ToString()).Then(SubcontractStatus.Closed)
				.Else(SubcontractStatus.Bid);

			// From here on, each copied field is also used in change comparison, so a new value in
			// any of them counts as a change.
			this.SourceField(src => src.Description).IsEqualTo(dest => dest.Description).IsUsedInChangeCompare();
			this.SourceField(src => src.Notes).IsEqualTo(dest => dest.Notes).IsUsedInChangeCompare();
			this.SourceField(src => src.StartDate).IsEqualTo(dest => dest.ScheduledStartDate).IsUsedInChangeCompare();
			this.SourceField(src => src.EndDate).IsEqualTo(dest => dest.ScheduledFinishDate).IsUsedInChangeCompare();
			this.SourceField(src => src.RetainageAmount).IsEqualTo(dest => dest.Retention).IsUsedInChangeCompare();
			this.SourceField(src => src.Inclusions).IsEqualTo(dest => dest.UserDefined1).IsUsedInChangeCompare();
			this.SourceField(src => src.Exclusions).IsEqualTo(dest => dest.UserDefined2).IsUsedInChangeCompare();
			// The date is the local time at which this is evaluated when Approved is true; false
			// or null gives a null date.
			this.DestinationField(dest => dest.ApprovalDate, false).Case()
				.When(this.SourceTable, src => src.Approved == true).Then(DateTime.Now)
				.Else(null);

			//JOINS
			var vendorDbIdJoin = this.LeftJoin<Vendor>().On<Subcontract>(this.SourceTable, (vendor, subcon) => subcon.Vendor_Id == vendor.Id && subcon.Organization_Id == vendor.Organization_Id);
			// Because the join is a left join, a subcontract with no matching vendor is kept and
			// its VendorSdbId comes out empty. Matching on Organization_Id as well as Id keeps
			// vendors from other organizations out.
			var vendorSdb = SdbTableFor<Partners.Sage100Contractor.Models.Vendor>(vendorDbIdJoin);
			this.SourceField(vendorSdb, vendor => vendor.ServiceDbId).IsEqualTo(subcon => subcon.VendorSdbId).IsUsedInChangeCompare();

			// A conformed project corresponds to a Sage job, so the project join feeds the Job
			// table's ServiceDbId.
			var projectDbIdJoin = this.LeftJoin<Project>().On<Subcontract>(this.SourceTable, (project, subcon) => project.Id == subcon.Project_Id && project.Organization_Id == subcon.Organization_Id);
			var jobSdb = SdbTableFor<Partners.Sage100Contractor.Models.Job>(projectDbIdJoin);
			this.SourceField(jobSdb, job => job.ServiceDbId).IsEqualTo(subcon => subcon.JobSdbId).IsUsedInChangeCompare();

			// The job phase is matched on both its id and its organization, the same way as vendor
			// and project.
			var subcontractorJobPhase = this.LeftJoin<Sage100JobPhase>().On<Subcontract>(this.SourceTable, (jp, subcon) => jp.Id == subcon.Sage100JobPhase_Id && jp.Organization_Id == subcon.Organization_Id);
			var jobPhase = SdbTableFor<Partners.Sage100Contractor.Models.JobPhase>(subcontractorJobPhase);
			this.SourceField(jobPhase, jp => jp.ServiceDbId).IsEqualTo(subcon => subcon.JobPhaseSdbId).IsUsedInChangeCompare();

			//HARD SET TO ZERO 
			this.DestinationField(dest => dest.BidBond, false).TransformsDirectlyTo(0m);
			this.DestinationField(dest => dest.PerformanceBond, false).TransformsDirectlyTo(0m);
			this.DestinationField(dest => dest.ChangesTotal, false).TransformsDirectlyTo(0m);
			this.DestinationField(dest => dest.OriginalSubcontractTotal, false).TransformsDirectlyTo(0m);
			this.DestinationField(dest => dest.NewSubcontractTotal, false).TransformsDirectlyTo(0m);
			this.DestinationField(dest => dest.TaxTotal, false).TransformsDirectlyTo(0m);
			this.DestinationField(dest => dest.InvoicedTotal, false).TransformsDirectlyTo(0m);
			this.DestinationField(dest => dest.RemainingTotal, false).TransformsDirectlyTo(0m);
			// These three flags get the integer 0, while the totals above get the decimal 0m.
			this.DestinationField(dest => dest.Hotlist, false).TransformsDirectlyTo(0);
			this.DestinationField(dest => dest.HoldPayment, false).TransformsDirectlyTo(0);
			this.DestinationField(dest => dest.LockedEdit, false).TransformsDirectlyTo(0);
		}
	}
}
