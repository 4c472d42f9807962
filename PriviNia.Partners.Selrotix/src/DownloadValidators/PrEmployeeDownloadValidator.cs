/*
 * Checks an employee record against the Viewpoint database before download, sending each check to
 * the database helper and adding one message per failed check. The company, GL, equipment, state
 * and country checks and the helper's other options run for every record. The sort name, SSN and
 * existence checks run only for records without a KeyId. All failures are collected instead of
 * stopping at the first one, and the list is returned as a completed task.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PriviNia.Partners.Selrotix.DatabaseAccessors;
using PriviNia.Partners.Selrotix.Models;

namespace PriviNia.Partners.Selrotix.DownloadValidators
{
    /// <inheritdoc />
    internal class PrEmployeeDownloadValidator : IDownloadValidator<PrEmployee>
    {
        public ViewpointDatabaseMutator ViewpointDatabaseMutator { get; }
        /// <summary>
        /// This flag is passed to the sort name check for new records, and it defaults to true in
        /// the constructor.
        /// </summary>
        public bool ValidateSortNameUniquenessUniqueness { get; }

        public PrEmployeeDownloadValidator(ViewpointDatabaseMutator viewpointDatabaseMutator, bool validateSortNameUniqueness = true)
        {
            ViewpointDatabaseMutator = viewpointDatabaseMutator;
            ValidateSortNameUniquenessUniqueness = validateSortNameUniqueness;
        }

        /// <inheritdoc />
        public Task<IEnumerable<ValidationResult>> ValidateAsync(PrEmployee objToValidate)
        {
            var errorMessages = new List<ValidationResult>();

            // The company check comes first, so an invalid company is always the first message.
            if (ViewpointDatabaseMutator.ValidatePrEmployeeCompanyExists(objToValidate) == false)
                errorMessages.Add(new ValidationResult($@"Invalid company - {objToValidate.Company}. Does not exist in Viewpoint.", nameof(objToValidate.Company)));

            // A record without a KeyId is handled as an insert, so only then are sort name, SSN
            // and existing-code checks run. Records that already have a KeyId skip them.
            if (!objToValidate.KeyId.HasValue)
            {
                if (ViewpointDatabaseMutator.ValidatePrEmployeeSortName(objToValidate, ValidateSortNameUniquenessUniqueness) == false)
                    errorMessages.Add(new ValidationResult("Invalid sort name " + objToValidate.SortName + "."));

                if (ViewpointDatabaseMutator.ValidatePrEmployeeSSN(objToValidate) == false)
                    errorMessages.Add(new ValidationResult("SSN " + objToValidate.SSN + " seems to be duplicate. Validation will fail."));

                if (ViewpointDatabaseMutator.ValidatePrEmployeeExists(objToValidate) == false)
                    errorMessages.Add(new ValidationResult($@"PrEmployee with company {objToValidate.Company} and code {objToValidate.EmployeeCode} already exists. Please check."));
            }

            if (ViewpointDatabaseMutator.ValidatePrEmployeeGLAccount(objToValidate) == false)
                errorMessages.Add(new ValidationResult($@"Please provide correct GL Company {objToValidate.GLCo}."));

            if (ViewpointDatabaseMutator.ValidatePrEmployeeEquipmentManagementCompany(objToValidate) == false)
                errorMessages.Add(new ValidationResult($@"Please provide correct Company {objToValidate.Company}."));

            if (ViewpointDatabaseMutator.ValidatePrEmployeeStateAndCountry(objToValidate) == false)
                errorMessages.Add(new ValidationResult("Please provide correct country " + objToValidate.Country + " and state " + objToValidate.State + "."));

            // Results from the helper's remaining checks are appended after the fixed checks, so
            // their messages always come last.
            var customValidationErrorMessages = ViewpointDatabaseMutator.ValidatePrEmployeeOtherOptions(objToValidate);
            errorMessages.AddRange(customValidationErrorMessages);

            return Task.FromResult(errorMessages.AsEnumerable());
        }
    }
}
