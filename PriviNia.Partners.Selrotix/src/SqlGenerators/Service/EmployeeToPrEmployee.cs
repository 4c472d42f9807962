/*
 * Maps conformed Employee rows onto Viewpoint PrEmployee rows for a single company. Only employees
 * with a Number are taken, and that Number becomes EmployeeCode. Personal, address, date, salary
 * and note fields are copied one-to-one and flagged for change comparison. Both constructors only
 * store the company id, which fixes Company on every mapped row, and IsSelectedForSync is always
 * written as 0.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;
using Employee = PriviNia.Core.ConformedDbModels.Employee;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
    /// <summary>
    /// Transform PriviNia.Core.ConformedDbModels.Employee objects to Models.PrEmployee in ProjectSync Service
    /// </summary>
    public class EmployeeToPrEmployee : ViewpointConformedToSdbRelationship<Employee, PrEmployee>
    {
        /// <summary>
        /// This value is written to the Company field of each mapped PrEmployee.
        /// </summary>
        public int CompanyId { get; }

        public EmployeeToPrEmployee(int serviceId,
                                    int organizationId,
                                    SyncOptions syncOptions,
                                    int companyId,
                                    AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
            CompanyId = companyId;
        }

        public EmployeeToPrEmployee(int companyId,
                                    ISqlGeneratorExecutionContext executionContext,
                                    ITableProvider tableProvider,
                                    AccountDbContext conformedContext,
                                    ViewpointContext sdbContext)
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
            CompanyId = companyId;
        }


        public override void DefineObjectRelationship()
        {
            // Rows with a null Number are excluded because EmployeeCode is taken from that field.
            SourceWhere(s => s.Number != null);

            // EmployeeCode is copied without the change-comparison flag, unlike the fields that
            // follow.
            DestinationField(d => d.EmployeeCode).From(SourceTable, s => s.Number);

            SourceField(s => s.FirstName).IsEqualTo(d => d.FirstName).IsUsedInChangeCompare();
            SourceField(s => s.LastName).IsEqualTo(d => d.LastName).IsUsedInChangeCompare();
            SourceField(s => s.Email).IsEqualTo(d => d.Email).IsUsedInChangeCompare();
            SourceField(s => s.IsActive).IsEqualTo(d => d.IsActive).IsUsedInChangeCompare();
            SourceField(s => s.Phone).IsEqualTo(d => d.Phone).IsUsedInChangeCompare();
            SourceField(s => s.DateHired).IsEqualTo(d => d.DateHired).IsUsedInChangeCompare();
            SourceField(s => s.DateTerminated).IsEqualTo(d => d.DateTerminated).IsUsedInChangeCompare();
            // Several fields have different names on the Viewpoint side: Address1 goes to Address,
            // Salary to SalaryAmt, MiddleName to MidName and Notes to EmployeeNotes.
            SourceField(s => s.Address1).IsEqualTo(d => d.Address).IsUsedInChangeCompare();
            SourceField(s => s.Address2).IsEqualTo(d => d.Address2).IsUsedInChangeCompare();
            SourceField(s => s.City).IsEqualTo(d => d.City).IsUsedInChangeCompare();
            SourceField(s => s.State).IsEqualTo(d => d.State).IsUsedInChangeCompare();
            SourceField(s => s.Zip).IsEqualTo(d => d.Zip).IsUsedInChangeCompare();
            SourceField(s => s.Country).IsEqualTo(d => d.Country).IsUsedInChangeCompare();
            SourceField(s => s.Salary).IsEqualTo(d => d.SalaryAmt).IsUsedInChangeCompare();

            // A null or empty Gender becomes "U", and any other value passes through unchanged, so
            // "F" stays "F". The result is compared like the copied fields.
            DestinationField(d => d.Sex)
                     .Case()
                     .When(SourceTable, s => s.Gender == null || s.Gender == "").Then("U")
                     .Else(SourceTable, s => s.Gender).IsUsedInChangeCompare();

            SourceField(s => s.MiddleName).IsEqualTo(d => d.MidName).IsUsedInChangeCompare();
            SourceField(s => s.Notes).IsEqualTo(d => d.EmployeeNotes).IsUsedInChangeCompare();
            DestinationField(d => d.Company).TransformsDirectlyTo(CompanyId);
            // The constant 0 is written on every mapped row, regardless of the source employee.
            DestinationField(d => d.IsSelectedForSync).TransformsDirectlyTo(0);

        }
    }
}
