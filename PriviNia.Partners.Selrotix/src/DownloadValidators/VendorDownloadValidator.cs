using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PriviNia.Core.Extensions;
using PriviNia.Core.Integrations;
using PriviNia.Partners.Selrotix.DatabaseAccessors;
using PriviNia.Partners.Selrotix.Models;

namespace PriviNia.Partners.Selrotix.DownloadValidators
{
    /// <inheritdoc />
    /// <summary>
    /// This class is used to validate a Vendor against a set of business rules to verify if the Vendor can be inserted into Viewpoint.
    /// </summary>
    public class VendorDownloadValidator : IDownloadValidator<Vendor>
    {
        public ViewpointDatabaseMutator ViewpointDatabaseMutator { get; }

        /// <summary>
        /// Validate a vendor against a set of business rules to verify if the vendor can be inserted into Viewpoint
        /// </summary>
        /// <param name="viewpointDatabaseMutator">Database helper to make queries against Viewpoint Vista DB</param>
        public VendorDownloadValidator(ViewpointDatabaseMutator viewpointDatabaseMutator)
        {
            ViewpointDatabaseMutator = viewpointDatabaseMutator;
        }

        /// <inheritdoc />
        /// <summary>
        /// Validate whether a vendor can be imported into Viewpoint
        /// </summary>
        /// <param name="objToValidate">The vendor model to validate</param>
        /// <returns>Whether the vendor is valid and can be imported into Viewpoint with the auto-correctable values changed to the new value</returns>
        public Task<IEnumerable<ValidationResult>> ValidateAsync(Vendor objToValidate)
        {
            var errorMessages = new List<ValidationResult>();
            // A missing name stops all further checks, including the code checks.
            if (string.IsNullOrEmpty(objToValidate.Name))
            {
                errorMessages.Add(new ValidationResult("This vendor does not have a name, so it cannot be inserted.", nameof(objToValidate.Name)));
            }
            else if (!objToValidate.KeyId.HasValue)
            {
                // this is an insert of a new record
                // validate that the vendor code can be used in Viewpoint & that it isn't already in use, and that the name isn't already used
                var requestedCode = objToValidate.CodeToDownload;

                // With no requested code, a new vendor gets no code or sort-name checks.
                if (!string.IsNullOrEmpty(requestedCode))
                {
                    // Codes must parse as Int32, so "00123" becomes 123 and values above
                    // 2147483647 are rejected.
                    if (!int.TryParse(requestedCode, out var newVendorCode))
                    {
                        errorMessages.Add(new ValidationResult($"The code {requestedCode} cannot be used as a Vendor code - Viewpoint Vista only accepts numeric characters in the Vendor code field.", nameof(objToValidate.CodeToDownload)));
                    }
                    else if (ViewpointDatabaseMutator.VendorExists(objToValidate.Group, newVendorCode))
                    {
                        errorMessages.Add(new ValidationResult($@"A vendor with code {newVendorCode} already exists in Viewpoint Vista. Please specify a different Vendor code.", nameof(objToValidate.CodeToDownload), DownloadErrorCode.DuplicateCode));
                    }
                    else if (ViewpointDatabaseMutator.VendorExistsBySortName(objToValidate.Group, objToValidate.Name.Truncate(15).ToUpper()))
                    {
                        errorMessages.Add(new ValidationResult($@"A vendor with sort name {objToValidate.Name.Truncate(15).ToUpper()} already exists in Viewpoint Vista. Please specify a different Vendor name."));
                    }
                }
            }
            return Task.FromResult(errorMessages.AsEnumerable());
        }
    }
}
