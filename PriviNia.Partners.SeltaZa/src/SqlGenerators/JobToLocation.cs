using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.SeltaZa.Models;
using Location = PriviNia.Core.ConformedDbModels.Location;
using CostCenter = PriviNia.Core.ConformedDbModels.CostCenter;

namespace PriviNia.Partners.SeltaZa.SqlGenerators
{
	public class JobToLocation : SeltaZaRelationshipBase<Job, Location>
	{
		public JobToLocation(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
		{
		}

		public override void DefineObjectRelationship()
		{
			// The description of the location comes from the job JobDescription
			SourceField(s => s.JobDescription)
				.IsEqualTo(d => d.Description)
				.IsUsedInChangeCompare();

			// Make sure we compare the Number after being trimmed with the source data
			SourceField(s => s.Code.Trim())
				.IsEqualTo(d => d.Number)
				.IsPartOfBusinessKey();

			// Default the stockpoint value to "no" when inserting. This value could become overwritten on update
			// when we add functionality to sync.
			DestinationField(d => d.IsStockpoint, false)
				.TransformsDirectlyTo(false);

			// The cost center is the one built from this same job row by the cost center mapping.
			var gldepartment = ConformedTableFor<CostCenter>(SourceTable);
			SourceField(gldepartment, tc => tc.Id)
				.IsEqualTo(t => t.CostCenterId)
				.IsUsedInChangeCompare();

			// An empty or null part on both sides counts as a match, so addresses with blank parts
			// still join; matches are limited to the job's organization.
			var jobAddress = LeftJoin<Address>().On<Job>(SourceTable, (a, s) =>
					(a.Address1.Trim() == s.Address1.Trim() || string.IsNullOrEmpty(a.Address1) && string.IsNullOrEmpty(s.Address1)) &&
					(a.Address2.Trim() == s.Address2.Trim() || string.IsNullOrEmpty(a.Address2) && string.IsNullOrEmpty(s.Address2)) &&
					(a.State.Trim() == s.State.Trim() || string.IsNullOrEmpty(a.State) && string.IsNullOrEmpty(s.State)) &&
					(a.City.Trim() == s.City.Trim() || string.IsNullOrEmpty(a.City) && string.IsNullOrEmpty(s.City)) &&
					(a.Zip.Trim() == s.ZipCode.Trim() || string.IsNullOrEmpty(a.Zip) && string.IsNullOrEmpty(s.ZipCode)) &&
					a.Organization_Id == s.OrganizationId);

			SourceField(jobAddress, a => a.Id)
				.IsEqualTo(s => s.Address_Id)
				.IsUsedInChangeCompare();
		}
	}
}
