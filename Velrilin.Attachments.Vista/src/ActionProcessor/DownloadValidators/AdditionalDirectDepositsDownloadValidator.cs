/*
 * Adapts AdditionalDirectDepositsDatabaseValidator to the IDownloadValidator contract for
 * DirectDeposit records, passing every database-check message through unchanged.
 */
using Velrilin.Attachments.Vista.ActionProcessor.DatabaseAccessors;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ActionProcessor.DownloadValidators
{
    public class AdditionalDirectDepositsDownloadValidator : IDownloadValidator<DirectDeposit>
    {
        public AdditionalDirectDepositsDatabaseValidator DatabaseValidator { get; }

        public AdditionalDirectDepositsDownloadValidator(AdditionalDirectDepositsDatabaseValidator viewpointDatabaseValidator)
        {
            DatabaseValidator = viewpointDatabaseValidator;
        }

        /// <summary>
        /// Runs synchronously and wraps the result in a completed task, so the database queries
        /// block the caller; an empty sequence means the record is valid.
        /// </summary>
        public Task<IEnumerable<ValidationResult>> ValidateAsync(DirectDeposit objToValidate)
        {
            var validations = new List<ValidationResult>();

            var customValidations = DatabaseValidator.ValidatePrEmployeeDirectDepositOptions(objToValidate);
            validations.AddRange(customValidations);

            return Task.FromResult(validations.AsEnumerable());
        }
    }
}
