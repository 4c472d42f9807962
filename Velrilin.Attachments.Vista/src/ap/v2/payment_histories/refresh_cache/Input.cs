using Velrilin.Attachments.Vista.shared.refresh_cache;
using PriviNia.Core.Extensions;
using Newtonsoft.Json;
using System;
using System.Data;

namespace Velrilin.Attachments.Vista.ap.v2.payment_histories.refresh_cache
{
    /// <summary>
    /// Filter set for a payment history refresh; only APCo is required.
    /// </summary>
    public class Input : IRefreshCacheInput
    {
        public int APCo { get; set; }

        //Allow specifying a set of vendors to sync without syncing the entire table (if syncing a vendor collection on the client side)
        public int[] Vendors { get; set; } = Array.Empty<int>();
        public string[] APRefs { get; set; } = Array.Empty<string>();

        //Support VendorGroup for DataFilters
        public int VendorGroup { get; set; }

        public string VoidYN { get; set; }

        //This allows Clients to send "__EnableRefreshCacheDeleteDetection" in the Request body without us implementing it.
        [JsonProperty("__EnableRefreshCacheDeleteDetection")]
        public bool EnableRefreshDeletedRecords { get; set; }

        /// <summary>
        /// The connection argument is not used here; checks run only on the input values.
        /// </summary>
        public (bool, string, string) Validate(IDbConnection connection = null)
        {
            // Zero is treated as missing, so company 0 cannot be requested.
            if (APCo == default)
            {
                return (false, "APCo value is invalid.", nameof(APCo));
            }

            if (Vendors.IsAny())
            {
                if (Vendors.Length > 1000)
                {
                    return (false, "Vendors search array cannot exceed 1000 records per request.", nameof(Vendors));
                }
            }

            // Voided payments cannot be narrowed by APRef, so the two filters are rejected
            // together.
            if (VoidYN == "Y" && APRefs.IsAny())
            {
                return (false, "APRefs search array cannot be used with VoidYN = Y.", nameof(APRefs));
            }

            if (APRefs.IsAny())
            {
                // Caps the list at 1000 to bound the size of the IN clause built from it.
                if (APRefs.Length > 1000)
                {
                    return (false, "APRefs search array cannot exceed 1000 records per request.", nameof(APRefs));
                }
            }

            return (true, "", "");
        }
    }
}
