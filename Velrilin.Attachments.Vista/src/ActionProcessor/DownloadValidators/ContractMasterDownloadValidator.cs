/*
 * Rejects a contract download that lacks its contract number or whose number already exists for
 * its company. The blank check runs first, so the database is queried only for a non-blank number,
 * and at most one result comes back.
 */
using PriviNia.Core.Integrations;
using Velrilin.Attachments.Vista.ActionProcessor.DatabaseAccessors;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ActionProcessor.DownloadValidators
{
    public class ContractMasterDownloadValidator : IDownloadValidator<ContractMaster>
    {
        public ContractMasterDatabaseValidator DatabaseValidator { get; }

        public ContractMasterDownloadValidator(ContractMasterDatabaseValidator viewpointDatabaseValidator)
        {
            DatabaseValidator = viewpointDatabaseValidator;
        }

        public Task<IEnumerable<ValidationResult>> ValidateAsync(ContractMaster objToValidate)
        {
            var validationResults = new List<ValidationResult>();
            if (string.IsNullOrWhiteSpace(objToValidate.Contract))
            {
                validationResults.Add(new ValidationResult("This Contract cannot be inserted due to the lack of required field : Contract Number.", "Contract"));
            }
            else if (DatabaseValidator.ContractExists(objToValidate.JcCo, objToValidate.Contract))
            {
                // Only this case carries DuplicateCode, which separates a clash with an existing
                // contract from a missing field; both results name the Contract member.
                validationResults.Add(new ValidationResult(
                    $"A Contract already exists in Viewpoint with the Contract Number: {objToValidate.Contract}. Please select another Contract Number.",
                    "Contract",
                    DownloadErrorCode.DuplicateCode));
            }

            // Returned as an already completed task, since all the work above is synchronous.
            return Task.FromResult(validationResults.AsEnumerable());
        }
    }
}
