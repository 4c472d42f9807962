/*
 * Maps jobs onto conformed projects and builds an optional source filter that limits which jobs
 * are synced. When an integration component is given, its comma-separated lists become one
 * predicate over company code, division, status and job code, and ExpressionExtensions lets those
 * per-column lambdas share one parameter. Projects are keyed on the trimmed job code, Active comes
 * from the status, the job address fills the billing address, and customer and manager are linked
 * through left joins resolved to conformed Ids. ActivateValratoFeatures, when called, adds a
 * project type and department taken from payroll departments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using PriviNia.Core;
using PriviNia.Core.Integrations.SpectrumApeMobile;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.SeltaZa.Models;
using PriviNia.Partners.SeltaZa.ConfigModels;

namespace PriviNia.Partners.SeltaZa.SqlGenerators
{
	public class JobToProject : SeltaZaRelationshipBase<Job, Project>
	{
		/// <summary>
		/// When null, DefineObjectRelationship adds no source filter and every job is synced.
		/// </summary>
		private ProjectIntegrationComponent _projectIntegrationComponent = null;
		private ProjectConformedSyncOptions ProjectSyncOptions;

		public JobToProject(int serviceId, int organizationId, ProjectConformedSyncOptions projectSyncOptions,
			AccountDbContext conformedContext = null, ProjectIntegrationComponent projectIntegrationComponent = null) : base(serviceId,
			organizationId, projectSyncOptions, conformedContext)
		{
			ProjectSyncOptions = projectSyncOptions;
			_projectIntegrationComponent = projectIntegrationComponent;
		}

		public override void DefineObjectRelationship()
		{
			// Defining the filter on SourceWhere so that only the filtered results are synced into Intelligence
			if (this._projectIntegrationComponent != null)
			{
				// Each list is null when its component string is null, which leaves that column
				// unfiltered; otherwise, for example, "01, 02" becomes ["01", "02"].
				var companyCodeList = this._projectIntegrationComponent.CompanyCodeList?.Split(',').Select(v => v.Trim()).ToList();
				var divisionList = this._projectIntegrationComponent.DivisionList?.Split(',').Select(v => v.Trim()).ToList();
				var jobStatusList = this._projectIntegrationComponent.JobStatusList?.Split(',').Select(v => v.Trim()).ToList();
				var projectNumberList = this._projectIntegrationComponent.ProjectNumberList?.Split(',').Select(v => v.Trim()).ToList();

				this.SourceWhere(CreateSourceWhere(companyCodeList, divisionList, jobStatusList, projectNumberList));
			}

			SourceField(s => s.JobDescription.Trim())
				.IsEqualTo(d => d.Description)
				.IsUsedInChangeCompare();

			SourceField(s => s.Code.Trim())
				.IsEqualTo(d => d.Number)
				.IsPartOfBusinessKey();

			// Status "C" gives an inactive project; any other status, including none, gives an
			// active one.
			DestinationField(d => d.Active, false)
				.Case()
				.When<Job>(SourceTable, s => s.StatusCode == "C").Then(false)
				.Else(true)
				.IsUsedInChangeCompare();

			var jobCustomer = LeftJoin<SeltaZa.Models.Customer>()
				.On<Job>(SourceTable, (customer, job) => customer.CompanyCode == job.CompanyCode && customer.Code == job.CustomerCode
				                                         && customer.OrganizationId == job.OrganizationId);

			var conformedCustomer = ConformedTableFor<Core.ConformedDbModels.Customer>(jobCustomer);
			SourceField(conformedCustomer, c => c.Id)
				.IsEqualTo(d => d.Customer_Id)
				.IsUsedInChangeCompare();

			SourceField(s => s.Address1.Trim())
				.IsEqualTo(d => d.BillingAddress.Address1)
				.IsUsedInChangeCompare();

			SourceField(s => s.Address2.Trim())
				.IsEqualTo(d => d.BillingAddress.Address2)
				.IsUsedInChangeCompare();

			SourceField(s => s.City.Trim())
				.IsEqualTo(d => d.BillingAddress.City)
				.IsUsedInChangeCompare();

			SourceField(s => s.State.Trim())
				.IsEqualTo(d => d.BillingAddress.State)
				.IsUsedInChangeCompare();

			SourceField(s => s.ZipCode.Trim())
				.IsEqualTo(d => d.BillingAddress.Zip)
				.IsUsedInChangeCompare();

			// The manager is the employee whose trimmed code equals the job's trimmed
			// Project_Manager, within the same organization and company.
			var jobEmployee = LeftJoin<SeltaZa.Models.Employee>()
				.On<Job>(SourceTable, (employee, job) => employee.OrganizationId == job.OrganizationId && employee.CompanyCode == job.CompanyCode
														 && employee.Code.Trim() == job.Project_Manager.Trim());

			var conformedEmployee = ConformedTableFor<Core.ConformedDbModels.Employee>(jobEmployee);
			SourceField(conformedEmployee, c => c.Id)
				.IsEqualTo(d => d.Manager_Id)
				.IsUsedInChangeCompare();
		}

		/// <summary>
		/// Builds one predicate that ANDs a membership test for each non-null list, while a null
		/// list adds no test. For example, companyCodeList ["01", "02"] with jobStatusList ["A"]
		/// gives a job filter of CompanyCode in {01, 02} and StatusCode in {A}.
		/// </summary>
		public static System.Linq.Expressions.Expression<Func<Job, bool>>
			CreateSourceWhere(
				IReadOnlyCollection<string> companyCodeList, 
				IReadOnlyCollection<string> divisionList,
				IReadOnlyCollection<string> jobStatusList,
				IReadOnlyCollection<string> projectNumberList)
		{
			

			var predicates = new List<LambdaExpression>();

			if (companyCodeList != null)
			{
				System.Linq.Expressions.Expression<Func<Job, bool>> compareCompanyCodeList = j => companyCodeList.Contains(j.CompanyCode);
				predicates.Add(compareCompanyCodeList);
			}

			if (divisionList != null)
			{
				System.Linq.Expressions.Expression<Func<Job, bool>> compareDivisionList = j => divisionList.Contains(j.Division);
				predicates.Add(compareDivisionList);
			}

			if (jobStatusList != null)
			{
				System.Linq.Expressions.Expression<Func<Job, bool>> compareJobStatusList = j => jobStatusList.Contains(j.StatusCode);
				predicates.Add(compareJobStatusList);
			}

			if (projectNumberList != null)
			{
				System.Linq.Expressions.Expression<Func<Job, bool>> compareProjectNumberList = j => projectNumberList.Contains(j.Code);
				predicates.Add(compareProjectNumberList);
			}


			//"s => s != null" - with no other filters, every job is kept
			if (!predicates.Any())
			{
				System.Linq.Expressions.Expression<Func<Job, bool>> genericPredicate = s => s != null;
				return genericPredicate;
			}


			//Merge the list of the lambdas together into one clean where statement for the join
			var mergedParameter = predicates.First().Parameters.Single();

			// Each lambda was written with its own j parameter, so every body is rebound to the
			// first lambda's parameter before the bodies are joined with And; without that, the
			// final lambda would reference parameters it does not declare.
			var mergedExpressions = predicates
				.Select(e => e.RebindParameterTo(mergedParameter))
				.Select(e => e.Body)
				.Aggregate(Expression.And);

			var sourceWhere = Expression.Lambda<Func<Job, bool>>(mergedExpressions, mergedParameter);

			return sourceWhere;
		}

		/// <summary>
		/// This adds two additional fields to the project: the project type and the department.
		/// New installation and warranty jobs are identified by their project number and matched to a payroll department.
		/// </summary>
		public void ActivateValratoFeatures()
		{
			// Both joins match a payroll department to a job when department code characters 1 to
			// 3 equal the job code's first three, within the same organization and company, and
			// only for jobs whose status is not C; for example, job code 123... matches department
			// code X123....
			var Requal = LeftJoin<PrDepartment>()
				.On<Job>(SourceTable, (department, job) => department.Code.Trim().Substring(1, 3) == job.Code.Trim().Substring(0, 3) 
					&& job.StatusCode != "C"
					&& job.Code.Trim().Contains("[1-9][0-9][0-9][BCFHIMSW][W][05-9A-Z][0-9999]")
					&& department.Code.StartsWith(department.Code.Trim().Substring(0, 4) + "W")
					&& department.OrganizationId == job.OrganizationId
					&& department.CompanyCode == job.CompanyCode);

			var New = LeftJoin<PrDepartment>()
				.On<Job>(SourceTable, (department, job) => department.Code.Trim().Substring(1, 3) == job.Code.Trim().Substring(0, 3) 
					&& job.StatusCode != "C"
				    && job.Code.Trim().Contains("[1-9][0-9][0-9][BCFHIMS][NPT][07-9A-Z][0-9999]")
				    && department.Code.Trim().EndsWith("DL") 
				    && department.OrganizationId == job.OrganizationId
				    && department.CompanyCode == job.CompanyCode); 

			// The New join is tested first, so a job that matches both joins is typed as a new
			// installation; with neither match, ProjectType is null.
			DestinationField(d => d.ProjectType, false)
				.Case()
				.When<PrDepartment>(New, s => s.ServiceDbId != null).Then("New System Installation")
				.When<PrDepartment>(Requal, s => s.ServiceDbId != null).Then("Warranty Work")
				.Else(null)
				.IsUsedInChangeCompare();

			var LookupRequal = this.ConformedTableFor<Department>(Requal);
			var LookupNew = this.ConformedTableFor<Department>(New);

			// The Department takes the Requal match first and falls back to New, which is the
			// reverse of the ProjectType order above.
			DestinationField(d => d.Department, false)
				.From(LookupRequal, LookupNew, (department, department1) => department ?? department1)
				.IsUsedInChangeCompare();



		}
	}

	public static class ExpressionExtensions
	{
		/// <summary>
		/// Replaces every parameter reference in a one-argument lambda, including its declared
		/// parameter, with the given one; lambdas with two or more arguments throw.
		/// </summary>
		public static System.Linq.Expressions.LambdaExpression RebindParameterTo(this System.Linq.Expressions.LambdaExpression lambda, ParameterExpression parameter)
		{
			if (lambda.Parameters.Count > 1)
			{
				throw new ArgumentException("RebindParameterTo only works on lambdas of exactly one argument");
			}
			return (LambdaExpression)new RebindVisitor(parameter).Visit(lambda);
		}

		private class RebindVisitor : ExpressionVisitor
		{
			private readonly ParameterExpression _newParameter;

			public RebindVisitor(ParameterExpression newParameter)
			{
				_newParameter = newParameter;
			}

			/// <summary>
			/// Every parameter node is swapped regardless of its name, which is why only
			/// single-argument lambdas are accepted.
			/// </summary>
			protected override System.Linq.Expressions.Expression VisitParameter(ParameterExpression currentNode)
			{
				return _newParameter;
			}
		}
	}
}
