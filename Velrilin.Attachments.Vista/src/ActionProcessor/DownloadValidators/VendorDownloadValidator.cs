/*
 * Checks a vendor download before insertion: a name is required, and a new vendor must not clash
 * with an existing one in its vendor group, first by code and then by sort name. The sort name is
 * built from the vendor name with Truncate(15) and upper-casing, and the same expression feeds
 * both the database check and the message.
 */
using PriviNia.Core.Extensions;
using PriviNia.Core.Integrations;
using Velrilin.Attachments.Vista.ActionProcessor.DatabaseAccessors;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ActionProcessor.DownloadValidators
{
    public class VendorDownloadValidator : IDownloadValidator<Vendor>
    {
        public VendorDatabaseValidator DatabaseValidator { get; }

        public VendorDownloadValidator(VendorDatabaseValidator vendorDatabaseValidator)
        {
            DatabaseValidator = vendorDatabaseValidator;
        }

        public Task<IEnumerable<ValidationResult>> ValidateAsync(Vendor objToValidate)
        {
            var validationResults = new List<ValidationResult>();
            // IsNullOrEmpty lets a whitespace-only name through, unlike the IsNullOrWhiteSpace
            // checks in the job and contract validators.
            if (string.IsNullOrEmpty(objToValidate.Name))
            {
                validationResults.Add(new ValidationResult("This vendor does not have a name, so it cannot be inserted.", "Name"));
            }
            else
            {
                // Only records with KeyId 0 get the uniqueness checks; a named record with a
                // non-zero KeyId passes with no results.
                if (objToValidate.KeyId == 0)
                {
                    if (DatabaseValidator.VendorExists(objToValidate.VendorGroup, objToValidate.VendorId))
                    {
                        validationResults.Add(new ValidationResult(
                            $"A vendor with code {objToValidate.VendorId} already exists in Viewpoint Vista. Please specify a different Vendor code.",
                            "VendorId",
                            DownloadErrorCode.DuplicateCode));
                    }
                    else if (DatabaseValidator.VendorExistsBySortName(objToValidate.VendorGroup, objToValidate.Name.Truncate(15).ToUpper()))
                    {
                        // This result carries neither a member name nor an error code.
                        validationResults.Add(new ValidationResult(
                            $"A vendor with sort name {objToValidate.Name.Truncate(15).ToUpper()} already exists in Viewpoint Vista. Please specify a different Vendor name."));
                    }
                }
            }

            return Task.FromResult(validationResults.AsEnumerable());
        }
    }
}
