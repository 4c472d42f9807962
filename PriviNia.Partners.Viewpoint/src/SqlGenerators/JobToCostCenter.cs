/*
 * Maps Viewpoint jobs to conformed cost centers. It builds a company-qualified number that serves
 * as the business key and copies the description, start month, notes and active flag. It also
 * resolves the conformed customer and manager ids through two chained left joins. Fields marked
 * for change compare are the ones compared when checking an existing cost center for changes.
 */
using System;
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Viewpoint.ConfigModels;
using PriviNia.Partners.Viewpoint.Models;
using SqlGenerator;
using Customer = PriviNia.Partners.Viewpoint.Models.Customer;
using Employee = PriviNia.Partners.Viewpoint.Models.Employee;


namespace PriviNia.Partners.Viewpoint.SqlGenerators
{
    public class JobToCostCenter : ViewpointTableRelationshipDefinitionBase<Job, CostCenter>
    {
        private readonly ICompanyConfig _companyConfiguration;
        private readonly string _numberSeparator;

        public JobToCostCenter(ICompanyConfig companyConfiguration, string numberSeparator, int serviceId, int organizationId, bool isSystemOfRecord, AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, isSystemOfRecord, conformedContext)
        {
            _companyConfiguration = companyConfiguration;
            // An empty or null separator falls back to "-".
            _numberSeparator = string.IsNullOrEmpty(numberSeparator) ? "-" : numberSeparator;
        }

        public override void DefineObjectRelationship()
        {
            // Jobs in the default company keep their trimmed JobCode. For example, with default
            // company 1 and separator "-", JobCode " 1001 " in company 2 becomes "1001-C2", while
            // the same code in company 1 stays "1001".
            DestinationField(t => t.Number, false).Case().
                    When(SourceTable, c => c.Company == _companyConfiguration.DefaultCompany).Then(SourceTable, c => c.JobCode.Trim()).
                    Else(SourceTable, c => c.JobCode.Trim() + _numberSeparator + "C" + c.Company).IsPartOfBusinessKey(caseSensitivitySetting: CaseSensitivitySetting.Normal);
            SourceWhere(s => s.JobCode != null);
            SourceField(s => s.Description).IsEqualTo(t => t.Description).IsUsedInChangeCompare();
            SourceField(s => s.StartMonth).IsEqualTo(t => t.StartDate).IsUsedInChangeCompare();
            SourceField(s => s.JobNotes).IsEqualTo(t => t.Notes).IsUsedInChangeCompare();
            // The first join finds the Viewpoint customer by organization and id. The second
            // matches the conformed customer whose Number equals that customer's Code as text.
            // Both are left joins, so a job with no match keeps a null Customer_Id instead of
            // being dropped.
            var customerJoin = LeftJoin<Customer>().On(SourceTable, (sc, s) => sc.OrganizationId == s.OrganizationId && sc.Id == s.Customer_Id);
            var conformedCustomerJoin = LeftJoin<PriviNia.Core.ConformedDbModels.Customer>().On<Customer>(customerJoin, (tc, sc) => tc.Organization_Id == sc.OrganizationId && tc.Number == sc.Code.ToString());
            SourceField(conformedCustomerJoin, tc => tc.Id).IsEqualTo(t => t.Customer_Id).IsUsedInChangeCompare();

            // Only JobStatus 1 yields Active = 1; every other status, including null, yields 0.
            DestinationField(t => t.Active, false).Case().When(SourceTable, s => s.JobStatus == 1).Then(1).Else(0).IsUsedInChangeCompare();

            // The Viewpoint employee is joined on Id alone. The conformed employee is then matched
            // on organization and trimmed employee number.
            var employeeJoin = LeftJoin<Employee>().On(SourceTable, (se, s) => se.Id == s.ProjectManager_Id);
            var conformedEmployeeJoin = LeftJoin<PriviNia.Core.ConformedDbModels.Employee>().On<Employee>(employeeJoin, (te, se) => te.Organization_Id == se.OrganizationId && te.Number.Trim() == se.EmployeeCode.ToString().Trim());
            SourceField(conformedEmployeeJoin, te => te.Id).IsEqualTo(s => s.Manager_Id).IsUsedInChangeCompare();
        }
    }
}
