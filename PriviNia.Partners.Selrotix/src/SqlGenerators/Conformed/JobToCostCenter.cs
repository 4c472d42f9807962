/*
 * Maps each job with a cleaned job code onto a conformed cost center. The cost center number is
 * the trimmed clean code. Description, start month and notes are copied across and compared for
 * changes. The customer and project manager are found through left joins to source tables and then
 * to their conformed rows, so a missing match leaves the id unresolved instead of dropping the
 * job. The Active flag is 1 for the active job status and 0 otherwise.
 */
using System;
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.Extensions;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;
using SqlGenerator.Expressions;
using SqlGenerator.FieldRelationships;
using SqlGenerator.TempTables;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class JobToCostCenter : ViewpointTableRelationshipDefinitionBase<Models.Job, Core.ConformedDbModels.CostCenter>
	{
        public JobToCostCenter(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public JobToCostCenter(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        public override void DefineObjectRelationship()
		{

            // Trimmed here so that surrounding spaces in the source code do not create a different
            // cost center number.
            DestinationField(t => t.Number).From(SourceTable, c => c.CleanJobCode.Trim());

            // Jobs with a null clean code are excluded, so the Number expression above never has
            // to handle null.
            SourceWhere(s => s.CleanJobCode != null);

            SourceField(s => s.Description).IsEqualTo(t => t.Description).IsUsedInChangeCompare();
            SourceField(s => s.StartMonth).IsEqualTo(t => t.StartDate).IsUsedInChangeCompare();
            SourceField(s => s.JobNotes).IsEqualTo(t => t.Notes).IsUsedInChangeCompare();

			// The customer is matched on code, group and organization together. Two customers
			// sharing a code in different groups therefore stay distinct.
			var customerTable = LeftJoin<Models.Customer>().On<Models.Job>(SourceTable, (customer, job) =>
				(customer.Code == job.CustomerCode && customer.Group == job.CustomerGroup && job.OrganizationId == customer.OrganizationId));
			var conformedCustomer = ConformedTableFor<PriviNia.Core.ConformedDbModels.Customer>(customerTable);
            SourceField(conformedCustomer, tc => tc.Id).IsEqualTo(t => t.Customer_Id).IsUsedInChangeCompare();

			// Example: a job whose status equals the Active enum value gets 1. A job with any
			// other status gets 0.
			DestinationField(t=>t.Active).Case().When(SourceTable, s => s.JobStatus == (int)ViewpointJobStatus.Active)
				.Then(1)
				.Else(0).IsUsedInChangeCompare();

			// The project manager is matched by employee code within the job's company and
			// organization.
			var employeeTable = LeftJoin<Models.Employee>().On<Models.Job>(SourceTable, (employee, job) =>
				(employee.EmployeeCode == job.ProjectManagerEmployeeCode && employee.Company == job.Company && job.OrganizationId  == employee.OrganizationId));
			var conformedEmployee = ConformedTableFor<Core.ConformedDbModels.Employee>(employeeTable);
			SourceField(conformedEmployee, te => te.Id).IsEqualTo(s => s.Manager_Id).IsUsedInChangeCompare();

        }
	}
}
