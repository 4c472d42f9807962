/*
 * Rejects a job download that lacks its job number or reuses one already stored for its JCCo
 * company. A whitespace-only number counts as missing and skips the database lookup, so at most
 * one result comes back.
 */
using PriviNia.Core.Integrations;
using Velrilin.Attachments.Vista.ActionProcessor.DatabaseAccessors;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ActionProcessor.DownloadValidators
{
    public class JobMasterDownloadValidator : IDownloadValidator<JobMaster>
    {
        public JobMasterDatabaseValidator DatabaseValidator { get; }

        public JobMasterDownloadValidator(JobMasterDatabaseValidator viewpointDatabaseValidator)
        {
            DatabaseValidator = viewpointDatabaseValidator;
        }

        public Task<IEnumerable<ValidationResult>> ValidateAsync(JobMaster objToValidate)
        {
            var validationResults = new List<ValidationResult>();
            if (string.IsNullOrWhiteSpace(objToValidate.Job))
            {
                validationResults.Add(new ValidationResult("This Job cannot be inserted due to the lack of required field : Job Number.", "Job"));
            }
            else if (DatabaseValidator.JobExists(objToValidate.JCCo, objToValidate.Job))
            {
                // DuplicateCode marks a clash with an existing job, unlike the missing-field
                // result above, which carries no code.
                validationResults.Add(new ValidationResult(
                    $"A Job already exists in Viewpoint with the Job Number: {objToValidate.Job}. Please select another Job Number.",
                    "Job", DownloadErrorCode.DuplicateCode));
            }

            // Returned as an already completed task, since all the work above is synchronous.
            return Task.FromResult(validationResults.AsEnumerable());
        }
    }
}
