/*
 * Maps payroll departments onto conformed departments keyed on the trimmed code, and sets each
 * one's parent to the conformed department of a matching GL department.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.SeltaZa.Models;

namespace PriviNia.Partners.SeltaZa.SqlGenerators
{
	public class PrDepartmentToDepartment : SeltaZaRelationshipBase<PrDepartment, Department>
	{
		public PrDepartmentToDepartment(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
		{
		}

		public override void DefineObjectRelationship()
		{
			SourceField(s => s.Code.Trim())
				.IsEqualTo(d => d.Number)
				.IsPartOfBusinessKey();

			SourceField(s => s.Description.Trim())
				.IsEqualTo(d => d.Description)
				.IsUsedInChangeCompare();

			// A GL department is the parent when its trimmed code is a prefix of the payroll code
			// within the same organization and company; for example, GL code 10 matches payroll
			// code 1040.
			var glDepartmentJoin = LeftJoin<GlDepartment>().On<PrDepartment>(SourceTable, (glDepartment, prDepartment) => prDepartment.OrganizationId == glDepartment.OrganizationId && prDepartment.CompanyCode == glDepartment.CompanyCode && prDepartment.Code.StartsWith(glDepartment.Code.Trim().ToString()));
			var gldepartment = ConformedTableFor<Department>(glDepartmentJoin);
			SourceField(gldepartment, dept => dept.Id).IsEqualTo(dept => dept.ParentDepartment_Id).IsUsedInChangeCompare();
		}
	}
}
