/*
 * Maps Job source rows onto conformed Project rows by declaring field pairings, joins and filters.
 * The cleaned job code is the case-sensitive business key, and rows without one are filtered out.
 * The master contract, customer, department and project manager employee rows are left-joined from
 * the source and resolved through their conformed tables to fill Contract_Id, Customer_Id,
 * Department_Id and Manager_Id. Active is computed with a CASE on job status. SyncOptions, set by
 * either constructor, decides which statuses count as active and whether the per-job sync
 * selection flag filters rows.
 */
using System.Linq;
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Selrotix.ConfigModels.ServiceSync;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Core.SqlGenerator;
using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;
using static SqlGenerator.CaseSensitivitySetting;
using static SqlGenerator.EqualitySetting;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class JobToProject : ViewpointTableRelationshipDefinitionBase<Job, Project>
    {
        /// <summary>
        /// Read by DefineObjectRelationship for JobStatusesConsideredActive and JobFilterUsed, so
        /// both constructors must set it before relationships are defined.
        /// </summary>
        public JobToProjectSyncOptions SyncOptions { get; }

        public JobToProject(int serviceId, int organizationId, JobToProjectSyncOptions syncOptions, AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
            this.SyncOptions = syncOptions;
        }

        public JobToProject(
            ISqlGeneratorExecutionContext executionContext, 
            ITableProvider tableProvider, 
            AccountDbContext conformedContext, 
            ViewpointContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
            // The cast requires the context's options to be JobToProjectSyncOptions; any other
            // options type raises InvalidCastException here.
            SyncOptions = (JobToProjectSyncOptions)executionContext.SyncOptions;
        }

        public override void DefineObjectRelationshipsForUpdatesOnly()
        {
            // Deleted is paired only in the updates-only definition, not in
            // DefineObjectRelationship.
            this.SourceField(a => a.Deleted).IsEqualTo(b => b.Deleted).IsUsedInChangeCompare();
        }

        public override void DefineObjectRelationship()
        {
            // A left join, so a job with no matching master contract is not dropped; the match
            // needs both the contract's source id and the organization id.
            var contractTable = LeftJoin<MasterContract>()
                .On<Job>(SourceTable, (contract, item) => contract.ServiceDbId == item.MasterContractSdbId && contract.OrganizationId == item.OrganizationId);

            var conformedContractTable = this.ConformedTableFor<Contract>(contractTable);

            this.SourceField(conformedContractTable, a => a.Id).IsEqualTo(b => b.Contract_Id).IsUsedInChangeCompare();
            // Together with the SourceWhere below, every matched project has a non-empty job code
            // as its key, and codes differing only in case stay distinct.
            this.SourceField(a => a.CleanJobCode).IsEqualTo(t => t.Number).IsPartOfBusinessKey(EqualitySetting.Normal, IsCaseSensitive);
            this.SourceWhere(s => !string.IsNullOrEmpty(s.CleanJobCode));
            // Description feeds both Name and Description; only the Name pairing is marked for
            // change comparison, which still catches a changed Description because both carry the
            // same source value.
            this.SourceField(s => s.Description).IsEqualTo(t => t.Name).IsUsedInChangeCompare();
            this.SourceField(s => s.Description).IsEqualTo(t => t.Description);
            this.SourceField(s => s.StartMonth).IsEqualTo(t => t.StartDate).IsUsedInChangeCompare();
            this.SourceField(s => s.ProjCloseDate).IsEqualTo(t => t.ProjectedEndDate).IsUsedInChangeCompare();
            this.SourceField(s => s.ActualCloseDate).IsEqualTo(t => t.EndDate).IsUsedInChangeCompare();
            this.SourceField(s => s.ContractAmt).IsEqualTo(t => t.ContractAmount).IsUsedInChangeCompare();

            // The null-conditional check sends both a missing list and an empty list to the
            // default branch below.
            if (SyncOptions.JobStatusesConsideredActive?.Any() == true)
            {
                // Statuses are cast to int because JobStatus is compared as an int; for example,
                // configured statuses whose int values are 1 and 3 make jobs with status 1 or 3
                // active and every other status inactive.
                var jobStatusAsInts = SyncOptions.JobStatusesConsideredActive.Select(s => (int)s);
                this.DestinationField(t => t.Active, false).Case()
                    .When<Job>(SourceTable, s => jobStatusAsInts.Contains(s.JobStatus))
                    .Then(true)
                    .Else(false).IsUsedInChangeCompare();
            }
            else
            {
                // Without configured statuses, only jobs whose status equals
                // ViewpointJobStatus.Active are marked active.
                this.DestinationField(t => t.Active, false).Case()
                    .When<Job>(SourceTable, s => s.JobStatus == (int)ViewpointJobStatus.Active)
                    .Then(true)
                    .Else(false).IsUsedInChangeCompare();
            }

            //Billing Address
            this.SourceField(t => t.MailingAddress1).IsEqualTo(t => t.BillingAddress.Address1).IsUsedInChangeCompare();
            this.SourceField(t => t.MailingAddress2).IsEqualTo(t => t.BillingAddress.Address2).IsUsedInChangeCompare();
            this.SourceField(t => t.MailingCity).IsEqualTo(t => t.BillingAddress.City).IsUsedInChangeCompare();
            this.SourceField(t => t.MailingCountry).IsEqualTo(t => t.BillingAddress.Country).IsUsedInChangeCompare();
            this.SourceField(t => t.MailingState).IsEqualTo(t => t.BillingAddress.State).IsUsedInChangeCompare();
            this.SourceField(t => t.MailingZipCode).IsEqualTo(t => t.BillingAddress.Zip).IsUsedInChangeCompare();

            //Shipping Address
            this.SourceField(t => t.ShippingAddress1).IsEqualTo(t => t.ShippingAddress.Address1).IsUsedInChangeCompare();
            this.SourceField(t => t.ShippingAddress2).IsEqualTo(t => t.ShippingAddress.Address2).IsUsedInChangeCompare();
            this.SourceField(t => t.ShippingCity).IsEqualTo(t => t.ShippingAddress.City).IsUsedInChangeCompare();
            this.SourceField(t => t.ShippingCountry).IsEqualTo(t => t.ShippingAddress.Country).IsUsedInChangeCompare();
            this.SourceField(t => t.ShippingState).IsEqualTo(t => t.ShippingAddress.State).IsUsedInChangeCompare();
            this.SourceField(t => t.ShippingZipCode).IsEqualTo(t => t.ShippingAddress.Zip).IsUsedInChangeCompare();

            //Additional
            this.SourceField(t => t.ProjectManagerEmail).IsEqualTo(t => t.ManagerEmail).IsUsedInChangeCompare();
            // Company is copied but not marked for change comparison.
            this.SourceField(t => t.Company).IsEqualTo(t => t.Company);

            //Customer
            var customerTable = this.LeftJoin<Models.Customer>()
                .On<Job>(SourceTable, (customer, job) => customer.Code == job.CustomerCode && 
                                                         customer.Group == job.CustomerGroup &&
                                                         job.OrganizationId == customer.OrganizationId);

            var conformedCustomerTable = this.ConformedTableFor<Core.ConformedDbModels.Customer>(customerTable);

            this.SourceField(conformedCustomerTable, tc => tc.Id).IsEqualTo(t => t.Customer_Id).IsUsedInChangeCompare();
            
            //Department
            var departmentTable = this.LeftJoin<JobMasterDepartment>()
                .On<Job>(SourceTable, (dept, job) => dept.Department == job.Department && 
                                                     dept.Company == job.Company &&
                                                     job.OrganizationId == dept.OrganizationId);

            var conformedDepartmentTable = this.ConformedTableFor<Core.ConformedDbModels.Department>(departmentTable);

            this.SourceField(conformedDepartmentTable, tc => tc.Id).IsEqualTo(t => t.Department_Id).IsUsedInChangeCompare();

            //Employee
            var employeeTable = this.LeftJoin<Models.Employee>()
                .On<Job>(SourceTable, (employee, job) => employee.EmployeeCode == job.ProjectManagerEmployeeCode &&
                                                         employee.Company == job.Company &&
                                                         employee.OrganizationId == job.OrganizationId);

            var conformedEmployeeTable = this.ConformedTableFor<Core.ConformedDbModels.Employee>(employeeTable);

            this.SourceField(conformedEmployeeTable, te => te.Id).IsEqualTo(s => s.Manager_Id).IsUsedInChangeCompare();

            // With the job filter in use, only jobs flagged IsSelectedForSync are synced, on top
            // of the non-empty job code filter.
            if (SyncOptions.JobFilterUsed)
            {
                this.SourceWhere(a => a.IsSelectedForSync == true);
            }
        }
    }
}
