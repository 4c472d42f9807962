/*
 * Maps conformed employees onto destination employee rows for one company.
 * DefineObjectRelationship pairs name, email, active flag, phone, hire and termination dates and
 * number with destination columns, all in the change compare. It writes the company id given at
 * construction into both PRCompany and Company and derives Sex from Gender. No insert-only
 * override exists here, so the company columns are set in the main definition.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using SqlGenerator;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
    public class ConformedEmployeeToSdbEmployee : ViewpointConformedToSdbRelationship<Employee, Models.Employee>
    {
        /// <summary>
        /// Public and set once by either constructor. This is a plain id, unlike the group
        /// configuration object used by the contract mappings.
        /// </summary>
        public int CompanyId { get; }

        public ConformedEmployeeToSdbEmployee(
            int serviceId,
            int organizationId,
            SyncOptions syncOptions,
            int companyId,
            AccountDbContext conformedContext = null)
            : base(
                  serviceId,
                  organizationId,
                  syncOptions,
                  conformedContext)
        {
            CompanyId = companyId;

        }

        public ConformedEmployeeToSdbEmployee(
            int companyId,
            ISqlGeneratorExecutionContext executionContext,
            ITableProvider tableProvider,
            AccountDbContext conformedContext,
            ViewpointContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
            CompanyId = companyId;
        }

        public override void DefineObjectRelationship()
        {
            SourceField(s => s.FirstName)
                .IsEqualTo(t => t.FirstName)
                .IsUsedInChangeCompare();

            SourceField(s => s.LastName)
                .IsEqualTo(t => t.LastName)
                .IsUsedInChangeCompare();

            SourceField(s => s.Email)
                .IsEqualTo(t => t.Email)
                .IsUsedInChangeCompare();

            SourceField(s => s.IsActive)
                .IsEqualTo(t => t.IsActive)
                .IsUsedInChangeCompare();

            // Two pairings here write to destination columns under other names: Phone goes to
            // Address_Phone, and Number further down goes to EmployeeCode.
            SourceField(s => s.Phone)
                .IsEqualTo(t => t.Address_Phone)
                .IsUsedInChangeCompare();

            SourceField(s => s.DateHired)
                .IsEqualTo(t => t.DateHired)
                .IsUsedInChangeCompare();

            SourceField(s => s.DateTerminated)
                .IsEqualTo(t => t.DateTerminated)
                .IsUsedInChangeCompare();

            SourceField(s => s.Number)
                .IsEqualTo(t => t.EmployeeCode)
                .IsUsedInChangeCompare();

            // The same CompanyId goes into PRCompany and Company, so the two always carry the same
            // value on written rows.
            DestinationField(t => t.PRCompany, false).TransformsDirectlyTo(CompanyId);

            DestinationField(t => t.Company, false).TransformsDirectlyTo(CompanyId);

            // Null and empty Gender are both treated as missing, and anything else passes through
            // unchanged. For example, "" gives "U" and "F" gives "F". The result of the whole CASE
            // is part of the change compare.
            DestinationField(d => d.Sex, false).Case()
                .When(SourceTable, s => s.Gender == null || s.Gender == "")
                .Then("U") // Viewpoint allows U as a valid 'unknown/unspecified sex'
                .Else(SourceTable, s => s.Gender)
                .IsUsedInChangeCompare();
        }
    }
}
