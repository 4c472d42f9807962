/*
 * Resolves a vendor compliance key to its KeyID. A nonzero KeyID on the key is used directly;
 * otherwise the row is looked up in APVC by its key fields inside the caller's transaction.
 */
using Velrilin.Attachments.Vista.ap.v2.vendor_compliances._Models;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.CacheWriter;
using Dapper;
using System.Data;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.ap.v2.vendor_compliances._DataAccess
{
    public static class VendorComplianceDataAccess
    {
        /// <summary>
        /// Returns 0 for a null key or when no row matches. Because QuerySingleOrDefault is used,
        /// more than one matching row throws.
        /// </summary>
        public static long GetVendorComplianceKeyId(VendorComplianceKey vendorComplianceKey, IDbTransaction transaction)
        {
            if (vendorComplianceKey == null)
            {
                return 0;
            }

            if (vendorComplianceKey.KeyID != 0)
            {
                return vendorComplianceKey.KeyID;
            }

            return transaction.Connection.QuerySingleOrDefault<long>(@"SELECT KeyID 
                    FROM 
                        [APVC] c WITH (NOLOCK)
                    WHERE
                        " + WhereFilters(vendorComplianceKey) + @"
                    ",
    vendorComplianceKey, transaction);
        }

        /// <summary>
        /// Builds only the WHERE text: natural-key columns when KeyID is 0, otherwise a KeyID
        /// match. Only fixed text is concatenated; the values stay as query parameters.
        /// </summary>
        private static string WhereFilters(VendorComplianceKey key)
        {
            // Support key lookup using alternate key, KeyID
            if (!key.KeyIdOnly())
            {
                return @"
                        c.APCo = @APCo AND
                        c.VendorGroup = @VendorGroup AND
                        c.Vendor = @Vendor AND 
                        c.CompCode = @CompCode";
            }

            return @"
                        c.KeyID = @KeyID";
        }
    }
}
