/*
 * Validates an employee download by combining a company-existence check with the other option
 * checks in PrEmployeeDatabaseValidator. Both checks always run, so an invalid company does not
 * hide later messages, and the company message comes first.
 */
using Velrilin.Attachments.Vista.ActionProcessor.DatabaseAccessors;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ActionProcessor.DownloadValidators
{
    public class PrEmployeeDownloadValidator : IDownloadValidator<PrEmployee>
    {
        public PrEmployeeDatabaseValidator DatabaseValidator { get; }

        public bool ValidateSortNameUniquenessUniqueness { get; }

        /// <summary>
        /// validateSortNameUniqueness defaults to true when the caller omits it.
        /// </summary>
        public PrEmployeeDownloadValidator(PrEmployeeDatabaseValidator viewpointDatabaseValidator, bool validateSortNameUniqueness = true)
        {
            DatabaseValidator = viewpointDatabaseValidator;
            ValidateSortNameUniquenessUniqueness = validateSortNameUniqueness;
        }

        public Task<IEnumerable<ValidationResult>> ValidateAsync(PrEmployee objToValidate)
        {
            var validations = new List<ValidationResult>();

            if (!DatabaseValidator.ValidatePrEmployeeCompanyExists(objToValidate))
            {
                // The message quotes the PrCo value and names the PrCo member, with no error code.
                validations.Add(new ValidationResult($"Invalid company - {objToValidate.PrCo}. Does not exist in Viewpoint.", "PrCo"));
            }

            var customValidations = DatabaseValidator.ValidatePrEmployeeOtherOptions(objToValidate);
            validations.AddRange(customValidations);

            return Task.FromResult(validations.AsEnumerable());
        }
    }
}
