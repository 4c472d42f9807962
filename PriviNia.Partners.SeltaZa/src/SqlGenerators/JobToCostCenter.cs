/*
 * Maps jobs onto conformed cost centers keyed on the trimmed job code, carrying the description
 * and a customer link. The customer link takes two steps: a left join to the partner customer row,
 * then a lookup of that row's conformed customer Id.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.SeltaZa.Models;
using CostCenter = PriviNia.Core.ConformedDbModels.CostCenter;

namespace PriviNia.Partners.SeltaZa.SqlGenerators
{
	public class JobToCostCenter: SeltaZaRelationshipBase<Job, CostCenter>
	{
		public JobToCostCenter(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
		{
		}

		public override void DefineObjectRelationship()
		{
			SourceField(s => s.JobDescription)
				.IsEqualTo(d => d.Description)
				.IsUsedInChangeCompare();

			SourceField(s => s.Code.Trim())
				.IsEqualTo(d => d.Number)
				.IsPartOfBusinessKey();

			// Customers match on company code, customer code and organization together; because it
			// is a left join, jobs with no matching customer are still kept.
			var jobCustomer = LeftJoin<Models.Customer>()
				.On<Job>(SourceTable, (customer, job) => customer.CompanyCode == job.CompanyCode && customer.Code == job.CustomerCode
				                                         && customer.OrganizationId == job.OrganizationId);

			var conformedCustomer = ConformedTableFor<Core.ConformedDbModels.Customer>(jobCustomer);
			SourceField(conformedCustomer, c => c.Id)
				.IsEqualTo(d => d.Customer_Id)
				.IsUsedInChangeCompare();
		}
	}
}
