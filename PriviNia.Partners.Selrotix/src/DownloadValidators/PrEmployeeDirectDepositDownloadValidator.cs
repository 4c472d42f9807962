/*
 * Validates a direct deposit record before download by passing it to the database helper and
 * returning the helper's validation results, wrapped in an already completed task.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PriviNia.Partners.Selrotix.DatabaseAccessors;
using PriviNia.Partners.Selrotix.Models;

namespace PriviNia.Partners.Selrotix.DownloadValidators
{
    /// <inheritdoc />
    internal class PrEmployeeDirectDepositDownloadValidator : IDownloadValidator<PrEmployeeDirectDeposit>
    {
        public ViewpointDatabaseMutator ViewpointDatabaseMutator { get; }

        public PrEmployeeDirectDepositDownloadValidator(ViewpointDatabaseMutator viewpointDatabaseMutator)
        {
            ViewpointDatabaseMutator = viewpointDatabaseMutator;
        }

        /// <inheritdoc />
        public Task<IEnumerable<ValidationResult>> ValidateAsync(PrEmployeeDirectDeposit objToValidate)
        {
            var errorMessages = new List<ValidationResult>();

            // Every check for this record lives in the helper, so the returned sequence is empty
            // only when the helper reports no results.
            var customValidationErrorMessages = ViewpointDatabaseMutator.ValidatePrEmployeeDirectDepositOptions(objToValidate);
            errorMessages.AddRange(customValidationErrorMessages);

            return Task.FromResult(errorMessages.AsEnumerable());
        }
    }
}
