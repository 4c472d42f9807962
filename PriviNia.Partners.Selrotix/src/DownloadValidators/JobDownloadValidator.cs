using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PriviNia.Core.Integrations;
using PriviNia.Partners.Selrotix.DatabaseAccessors;
using PriviNia.Partners.Selrotix.Models;

namespace PriviNia.Partners.Selrotix.DownloadValidators
{
    /// <inheritdoc />
    /// <summary>
    /// This class is used to validate a Job against a set of business rules to verify if the Job can be inserted into Viewpoint.
    /// </summary>
    public class JobDownloadValidator : IDownloadValidator<Job>
    {
        public ViewpointDatabaseMutator ViewpointDatabaseMutator { get; }

        /// <summary>
        /// Validate a Job against a set of business rules to verify if the Job can be inserted into Viewpoint
        /// </summary>
        /// <param name="viewpointDatabaseMutator">Database helper to make queries against Viewpoint Vista DB</param>
        public JobDownloadValidator(ViewpointDatabaseMutator viewpointDatabaseMutator)
        {
            ViewpointDatabaseMutator = viewpointDatabaseMutator;
        }

        /// <inheritdoc />
        /// <summary>
        /// Validate whether a Job can be imported into Viewpoint
        /// </summary>
        /// <param name="objToValidate">The Job model to validate</param>
        /// <returns>Whether the Job is valid and can be imported into Viewpoint with the auto-correctable values changed to the new value</returns>
        public Task<IEnumerable<ValidationResult>> ValidateAsync(Job objToValidate)
        {
            // validation that couldn't be done by the class annotations is done here. instantiate an error message list to add error messages to if there are any
            var errorMessages = new List<ValidationResult>();
            // Whitespace-only codes count as missing, and then the duplicate lookup is skipped.
            if (string.IsNullOrWhiteSpace(objToValidate.JobCode))
            {
                errorMessages.Add(new ValidationResult("This Job cannot be inserted due to the lack of required field : Job Number.", nameof(objToValidate.JobCode)));
            }
            else
            {
                // Only new jobs (no KeyId) are checked for duplicates, since an update will match
                // its own row.
                if (!objToValidate.KeyId.HasValue && ViewpointDatabaseMutator.JobExists(objToValidate.Company, objToValidate.JobCode))
                {
                    errorMessages.Add(new ValidationResult($@"A Job already exists in Viewpoint with the Job Number: {objToValidate.JobCode}. Please select another Job Number.", nameof(objToValidate.JobCode), DownloadErrorCode.DuplicateCode));
                }
            }

            // An empty list means the job passed.
            return Task.FromResult(errorMessages.AsEnumerable());
        }
    }
}
