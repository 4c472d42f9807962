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
    /// This class is used to validate a Master Contract against a set of business rules to verify if the Master Contract can be inserted into Viewpoint.
    /// </summary>
    public class MasterContractDownloadValidator : IDownloadValidator<MasterContract>
    {
        public ViewpointDatabaseMutator ViewpointDatabaseMutator { get; }

        /// <summary>
        /// Validate a Master Contract against a set of business rules to verify if the Master Contract can be inserted into Viewpoint
        /// </summary>
        /// <param name="viewpointDatabaseMutator">Database helper to make queries against Viewpoint Vista DB</param>
        public MasterContractDownloadValidator(ViewpointDatabaseMutator viewpointDatabaseMutator)
        {
            ViewpointDatabaseMutator = viewpointDatabaseMutator;
        }

        /// <inheritdoc />
        /// <summary>
        /// Validate whether a Master Contract can be imported into Viewpoint
        /// </summary>
        /// <param name="objToValidate">The MasterContract model to validate</param>
        /// <returns>Whether the Master Contract is valid and can be imported into Viewpoint with the auto-correctable values changed to the new value</returns>
        public Task<IEnumerable<ValidationResult>> ValidateAsync(MasterContract objToValidate)
        {
            // validation that couldn't be done by the class annotations is done here. instantiate an error message list to add error messages to if there are any
            var errorMessages = new List<ValidationResult>();
            // Whitespace-only numbers count as missing, and then the duplicate lookup is skipped.
            if (string.IsNullOrWhiteSpace(objToValidate.ContractNumber))
            {
                errorMessages.Add(new ValidationResult("This Contract cannot be inserted due to the lack of required field : Contract Number.", nameof(objToValidate.ContractNumber)));
            }
            else
            {
                // Existing contracts (with a KeyId) skip the check so an update does not collide
                // with itself.
                if (!objToValidate.KeyId.HasValue && ViewpointDatabaseMutator.MasterContractExists(objToValidate.Company, objToValidate.ContractNumber))
                {
                    errorMessages.Add(new ValidationResult($@"A Contract already exists in Viewpoint with the Contract Number: {objToValidate.ContractNumber}. Please select another Contract Number.", nameof(objToValidate.ContractNumber), DownloadErrorCode.DuplicateCode));
                }
            }

            // An empty list means the contract passed.
            return Task.FromResult(errorMessages.AsEnumerable());
        }
    }
}
