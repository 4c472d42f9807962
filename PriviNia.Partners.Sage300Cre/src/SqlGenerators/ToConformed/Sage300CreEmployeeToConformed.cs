/*
 * Declares how Sage 300 CRE employee master rows map onto conformed Employee rows. Every copied
 * column is flagged for change comparison. Three flags are set to constants instead of being read
 * from the source. No column is marked as part of the business key, unlike the cost center and
 * cost code mappings beside it.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage300Cre.Models.Timberline;
using PriviNia.Partners.Sage300Cre.SqlGenerators.ToConformed;

namespace PriviNia.Partners.Sage300Cre.SqlGenerators.ToConformed
{
    public class Sage300CreEmployeeToConformed : Sage300SdbToConformedBase<PrmMasterEmployeeTm, PriviNia.Core.ConformedDbModels.Employee>
    {
        public Sage300CreEmployeeToConformed(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            // The source Id becomes the employee Number; it carries only the change-compare flag,
            // not IsPartOfBusinessKey.
            SourceField(sdbEmployee => sdbEmployee.Id).IsEqualTo(confEmployee => confEmployee.Number).IsUsedInChangeCompare();

            // Employee_Name fills DisplayName, while the split names come from the separate
            // StagingFirstName and StagingLastName columns, so the display name is not built from
            // them.
            SourceField(sdbEmployee => sdbEmployee.Employee_Name).IsEqualTo(confEmployee => confEmployee.DisplayName).IsUsedInChangeCompare();
            SourceField(sdbEmployee => sdbEmployee.StagingFirstName).IsEqualTo(confEmployee => confEmployee.FirstName).IsUsedInChangeCompare();
            SourceField(sdbEmployee => sdbEmployee.StagingLastName).IsEqualTo(confEmployee => confEmployee.LastName).IsUsedInChangeCompare();

            SourceField(sdbEmployee => sdbEmployee.Employee_Notes).IsEqualTo(confEmployee => confEmployee.Notes).IsUsedInChangeCompare();
            SourceField(sdbEmployee => sdbEmployee.Title).IsEqualTo(confEmployee => confEmployee.Title).IsUsedInChangeCompare();
            SourceField(sdbEmployee => sdbEmployee.Department).IsEqualTo(confEmployee => confEmployee.Department).IsUsedInChangeCompare();

            // Email_address maps to PrimaryEmail, Phone_Number to Phone and Mobile_Phone to
            // Phone2, so the conformed row keeps one email and two phone numbers.
            SourceField(sdbEmployee => sdbEmployee.Email_address).IsEqualTo(confEmployee => confEmployee.PrimaryEmail).IsUsedInChangeCompare();
            SourceField(sdbEmployee => sdbEmployee.Phone_Number).IsEqualTo(confEmployee => confEmployee.Phone).IsUsedInChangeCompare();
            SourceField(sdbEmployee => sdbEmployee.Mobile_Phone).IsEqualTo(confEmployee => confEmployee.Phone2).IsUsedInChangeCompare();
            SourceField(sdbEmployee => sdbEmployee.Gender).IsEqualTo(confEmployee => confEmployee.Gender).IsUsedInChangeCompare();

            // Address columns map one to one under new names, such as Address_1 to Address1 and
            // Zip_Code to Zip.
            SourceField(sdbEmployee => sdbEmployee.Address_1).IsEqualTo(confEmployee => confEmployee.Address1).IsUsedInChangeCompare();
            SourceField(sdbEmployee => sdbEmployee.Address_2).IsEqualTo(confEmployee => confEmployee.Address2).IsUsedInChangeCompare();
            SourceField(sdbEmployee => sdbEmployee.City).IsEqualTo(confEmployee => confEmployee.City).IsUsedInChangeCompare();
            SourceField(sdbEmployee => sdbEmployee.State).IsEqualTo(confEmployee => confEmployee.State).IsUsedInChangeCompare();
            SourceField(sdbEmployee => sdbEmployee.Zip_Code).IsEqualTo(confEmployee => confEmployee.Zip).IsUsedInChangeCompare();
            SourceField(sdbEmployee => sdbEmployee.Country).IsEqualTo(confEmployee => confEmployee.Country).IsUsedInChangeCompare();

            // Hire, termination and birth dates map to DateHired, DateTerminated and DateOfBirth.
            SourceField(sdbEmployee => sdbEmployee.Hire_Date).IsEqualTo(confEmployee => confEmployee.DateHired).IsUsedInChangeCompare();
            SourceField(sdbEmployee => sdbEmployee.Termination_Date).IsEqualTo(confEmployee => confEmployee.DateTerminated).IsUsedInChangeCompare();
            SourceField(sdbEmployee => sdbEmployee.Birth_Date).IsEqualTo(confEmployee => confEmployee.DateOfBirth).IsUsedInChangeCompare();

            // These three values are fixed: every synced employee gets IsTWUser true, IsActive
            // true and Deleted false whatever the source row holds, even with a Termination_Date
            // set, and none of them takes part in change comparison.
            DestinationField(emp => emp.IsTWUser, false).TransformsDirectlyTo(true);
            DestinationField(emp => emp.IsActive, false).TransformsDirectlyTo(true);
            DestinationField(emp => emp.Deleted, false).TransformsDirectlyTo(false);
        }
    }
}
