/*
 * Reads vendors from APVM as JSON objects, each with an AdditionalAddresses array built from the
 * matching APAA rows. GetViewpointObjects covers every vendor group in the company configuration.
 * For each group it runs one vendor query and one address query and joins them in memory.
 * GetVendor does the same for a single vendor chosen by KeyID, so both paths yield vendors of the
 * same shape.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.ap.v2.vendors
{
    public class DataReader : DataReaderBase
    {
        public DataReader(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            PriviNia.Core.SystemInterface.CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
        }

        /// <summary>
        /// As an iterator, this opens the connection only when enumeration starts and keeps it open
        /// until enumeration ends or the enumerator is disposed.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                foreach (var vendorGroup in companyConfigSquashed.VendorGroups)
                {
                    // UpdatePREHYN and SubcontractorYN are supplied with "N" through the
                    // extra-properties argument, and the listed code columns pass through
                    // TrimRightIfString. The query is given a 60-second timeout.
                    var vendors = conn.QueryForJObjectWithCustomFields(
                        @"
                            SELECT *
                              FROM APVM WITH (NOLOCK)
                             WHERE VendorGroup = @VendorGroup
                             ORDER BY VendorGroup, Vendor
                            ", new Dictionary<string, object> { { "@VendorGroup", vendorGroup } },
                        null,
                        new List<JProperty> {
                            new JProperty("UpdatePREHYN", "N"),
                            new JProperty("SubcontractorYN", "N")
                        },
                        new Dictionary<string, System.Func<JProperty, JProperty>>
                        {
                            {"State", DbConnectionExtensions.TrimRightIfString },
                            {"POState", DbConnectionExtensions.TrimRightIfString },
                            {"TaxCode", DbConnectionExtensions.TrimRightIfString },
                            {"PayTerms", DbConnectionExtensions.TrimRightIfString },
                            {"V1099Type", DbConnectionExtensions.TrimRightIfString },
                            {"Reviewer", DbConnectionExtensions.TrimRightIfString },
                            {"ICState", DbConnectionExtensions.TrimRightIfString },
                            {"GLAcct", DbConnectionExtensions.TrimRightIfString }
                        },
                        null,
                        timeout: 60);

                    // Addresses are loaded for the whole group in one query and attached to each
                    // vendor whose VendorGroup and Vendor both match. Those two columns are then
                    // dropped from each address, since the parent vendor already carries them.
                    var vendorsWithAddresses = JoinParentAndChildren(vendors,
                        new ChildForJoin
                        {
                            ParentPropertyNameToCreate = "AdditionalAddresses",
                            Child = conn.QueryForJObjectWithCustomFields(
                                @"
                                SELECT *
                                  FROM APAA WITH (NOLOCK)
                                 WHERE VendorGroup = @VendorGroup
                                 ORDER BY VendorGroup, Vendor, AddressSeq
                                ",
                                new Dictionary<string, object>
                                {
                                    {"@VendorGroup", vendorGroup}
                                },
                                null,
                                null,
                                                        new Dictionary<string, System.Func<JProperty, JProperty>>
                                                        {
                                                            { "State", DbConnectionExtensions.TrimRightIfString }
                                                        },null, timeout: 60),
                            Match =
                                (p, c) => JToken.DeepEquals(p["VendorGroup"], c["VendorGroup"]) &&
                                          JToken.DeepEquals(p["Vendor"], c["Vendor"]),
                            ChildPropertiesToRemove = new List<string> {"VendorGroup", "Vendor"}
                        });

                    // Each group's vendors are yielded before the next group's queries run.
                    foreach (var jObject in vendorsWithAddresses)
                        yield return jObject;
                }
            }
        }

        /// <summary>
        /// Returns null when no APVM row has the given KeyID.
        /// </summary>
        public JObject GetVendor(int keyId)
        {
            using (var conn = GetOpenConnection())
            {
                // Uses the same extra properties, trimmed columns and timeout as the group query,
                // so a vendor read here matches one produced for the whole company.
                var vendors = conn.QueryForJObjectWithCustomFields(
                    @"
                            SELECT *
                            FROM APVM WITH (NOLOCK)
                            WHERE KeyID = @KeyId",
                            new Dictionary<string, object> { { "@KeyId", keyId } },
                            null,
                            new List<JProperty> {
                                new JProperty("UpdatePREHYN", "N"),
                                new JProperty("SubcontractorYN", "N")
                            },
                            new Dictionary<string, System.Func<JProperty, JProperty>>
                            {
                            {"State", DbConnectionExtensions.TrimRightIfString },
                            {"POState", DbConnectionExtensions.TrimRightIfString },
                            {"TaxCode", DbConnectionExtensions.TrimRightIfString },
                            {"PayTerms", DbConnectionExtensions.TrimRightIfString },
                            {"V1099Type", DbConnectionExtensions.TrimRightIfString },
                            {"Reviewer", DbConnectionExtensions.TrimRightIfString },
                            {"ICState", DbConnectionExtensions.TrimRightIfString },
                            {"GLAcct", DbConnectionExtensions.TrimRightIfString }
                            },null, timeout: 60);

                // The address query joins back to APVM, so addresses are found from the KeyID
                // alone through that vendor's group and number.
                var vendorsWithAddresses = JoinParentAndChildren(vendors,
                    new ChildForJoin
                    {
                        ParentPropertyNameToCreate = "AdditionalAddresses",
                        Child = conn.QueryForJObjectWithCustomFields(
                            @"
                                SELECT AA.*
                                  FROM APAA AA WITH (NOLOCK)
                                 INNER JOIN APVM VM WITH (NOLOCK)
                                    ON AA.VendorGroup = VM.VendorGroup
                                   AND AA.Vendor = VM.Vendor
                                 WHERE VM.KeyID = @KeyId
                                 ORDER BY AA.VendorGroup, 
                                       AA.Vendor, 
                                       AA.AddressSeq
                                ",
                            new Dictionary<string, object>
                            {
                                {"@KeyId", keyId}
                            },
                            null,
                            null,
                            new Dictionary<string, System.Func<JProperty, JProperty>>
                            {
                                {"State", DbConnectionExtensions.TrimRightIfString },
                            }, null, timeout: 60),
                        Match =
                            (p, c) =>
                                JToken.DeepEquals(p["VendorGroup"], c["VendorGroup"]) &&
                                JToken.DeepEquals(p["Vendor"], c["Vendor"]),
                        ChildPropertiesToRemove = new List<string> {"VendorGroup", "Vendor"}
                    });

                // FirstOrDefault yields null when the vendor query found no row.
                return vendorsWithAddresses.FirstOrDefault();
            }
        }
    }
}
