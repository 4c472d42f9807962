/*
 * Maps conformed Project rows onto Viewpoint MasterContract rows, the contract counterpart of
 * ProjectToJob. DefineObjectRelationship keys each contract on the trimmed project number and
 * copies dates, the contract amount and completion. It also left-joins the project's conformed
 * customer and department to reach their Viewpoint keys. DefineObjectRelationshipForInsertsOnly
 * adds constant values, the company, customer group and tax group from CompanyConfig, and a filter
 * on the project's Viewpoint job having no ServiceDbId. The sync options passed to the first
 * constructor go only to the base class.
 */
using System;
using System.Linq.Expressions;
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.ConfigModels.ServiceSync;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
    public class ProjectToMasterContract : ViewpointConformedToSdbRelationship<Project, MasterContract>
    {
        /// <summary>
        /// This constructor takes the options type shared with ProjectToJob, hands it to the base
        /// class and does not keep it here.
        /// </summary>
        public ProjectToMasterContract(int serviceId, int organizationId, CompanyGroupConfiguration companyConfig, ProjectToJobSyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
            CompanyConfig = companyConfig;
        }

        /// <summary>
        /// Source of the company id, customer group and tax group written in the insert-only
        /// definition.
        /// </summary>
        private CompanyGroupConfiguration CompanyConfig { get; }

        public ProjectToMasterContract(CompanyGroupConfiguration companyConfig, ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
            CompanyConfig = companyConfig;
        }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            // The base class's insert definitions are kept by calling it first.
            base.DefineObjectRelationshipForInsertsOnly();
            DestinationField(job => job.Company).TransformsDirectlyTo(CompanyConfig.CompanyId);
            DestinationField(job => job.OrigContractAmt).TransformsDirectlyTo(0);
            DestinationField(job => job.IsBillOnCompletion).TransformsDirectlyTo(0);
            DestinationField(job => job.BilledAmt).TransformsDirectlyTo(0);
            DestinationField(job => job.OriginalDays).TransformsDirectlyTo(0);
            DestinationField(job => job.CurrentDays).TransformsDirectlyTo(0);
            DestinationField(job => job.ReceivedAmt).TransformsDirectlyTo(0);
            DestinationField(job => job.TaxInterface).TransformsDirectlyTo(0);
            DestinationField(job => job.CurrentRetainAmt).TransformsDirectlyTo(0);
            DestinationField(job => job.RetainagePercentage).TransformsDirectlyTo(0);
            DestinationField(job => job.JBFlatBillingAmt).TransformsDirectlyTo(0);
            DestinationField(job => job.MaxRetgPct).TransformsDirectlyTo(0);
            DestinationField(job => job.MaxRetgAmt).TransformsDirectlyTo(0);
            DestinationField(job => job.UpdateJCCI).TransformsDirectlyTo(0);
            DestinationField(job => job.IsReportRetgItem).TransformsDirectlyTo(0);
            DestinationField(job => job.IsInclACOinMax).TransformsDirectlyTo(0);
            // The customer and tax groups come from configuration, not from the project.
            DestinationField(job => job.CustomerGroup).TransformsDirectlyTo(CompanyConfig.CustomerGroup);
            DestinationField(job => job.TaxGroup).TransformsDirectlyTo(CompanyConfig.TaxGroup);
            // When Active is true the status is 1; any other value gives 2. This matches how
            // JobStatus is set in ProjectToJob.
            DestinationField(t => t.ContractStatus).Case().When(SourceTable, s => s.Active == true).Then(1).Else(2).IsUsedInChangeCompare();
            // Links to the Viewpoint Job for the same project. The filter keeps only rows where
            // that job's ServiceDbId is null.
            var jobTable = SdbTableFor<Job>(SourceTable);
            Where(jobTable, s => s.ServiceDbId == null);
        }

        public override void DefineObjectRelationship()
        {
            // The trimmed number is the business key that pairs a project with its contract, and
            // it is not marked for change comparison.
            SourceField(t => t.Number.Trim()).IsEqualTo(t => t.ContractNumber).IsPartOfBusinessKey();
            // A null or empty number would give no key, so those projects are skipped.
            SourceWhere(s => !string.IsNullOrEmpty(s.Number));
            SourceField(s => s.Description ?? s.Name).IsEqualTo(t => t.Description).IsUsedInChangeCompare();
            // A project without a start date gets today's date, so its compared value moves with
            // the date of the run.
            SourceField(s => s.StartDate ?? DateTime.Today).IsEqualTo(t => t.StartMonth).IsUsedInChangeCompare();
            SourceField(s => s.ProjectedEndDate).IsEqualTo(t => t.ProjCloseDate).IsUsedInChangeCompare();
            SourceField(s => s.EndDate).IsEqualTo(t => t.ActualCloseDate).IsUsedInChangeCompare();
            SourceField(s => (s.ContractAmount ?? 0)).IsEqualTo(t => t.ContractAmt).IsUsedInChangeCompare();
            // Completion is the inverse of activity. Active false gives 1, while true, or null
            // where Active is nullable, gives 0.
            DestinationField(t => t.IsComplete).Case().When(SourceTable, s => s.Active == false).Then(1).Else(0).IsUsedInChangeCompare();
            // The left join keeps projects that have no customer. The organization check stops a
            // customer id from matching a row that belongs to another organization.
            var customerJoin = LeftJoin<Core.ConformedDbModels.Customer>().On(SourceTable, (customer, project) => customer.Id == project.Customer_Id && customer.Organization_Id == project.Organization_Id);
            var vpCustomerTable = SdbTableFor<Models.Customer>(customerJoin);
            // Both the customer's KeyId and its ServiceDbId are carried onto the contract, and
            // both are compared for changes.
            SourceField(vpCustomerTable, vpCustomer => vpCustomer.KeyId).IsEqualTo(vpJob => vpJob.CustomerKeyId).IsUsedInChangeCompare();
            SourceField(vpCustomerTable, vpCustomer => vpCustomer.ServiceDbId).IsEqualTo(vpJob => vpJob.Customer_ServiceDbId).IsUsedInChangeCompare();
            var departmentJoin = LeftJoin<Core.ConformedDbModels.Department>().On(SourceTable, (department, project) => department.Id == project.Department_Id && department.Organization_Id == project.Organization_Id);
            var vpDepartmentTable = SdbTableFor<JobMasterDepartment>(departmentJoin);
            // The department KeyId is written without change comparison, while the department's
            // ServiceDbId is compared.
            SourceField(vpDepartmentTable, vpDepartment => vpDepartment.KeyId).IsEqualTo(vpJob => vpJob.Department);
            SourceField(vpDepartmentTable, d => d.ServiceDbId).IsEqualTo(vpJob => vpJob.JobMasterDepartment_ServiceDbId).IsUsedInChangeCompare();
        }
    }
}
