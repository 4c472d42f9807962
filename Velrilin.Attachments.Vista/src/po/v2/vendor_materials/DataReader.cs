/*
 * Builds vendor-material documents from POVM, attaching job-level overrides from POJM as
 * JobOverrides and substitute materials from POSM as SubstituteMaterials. All three tables are
 * limited to the configured vendor groups, and POJM is further limited to the configured job cost
 * companies. Children are matched to their POVM row on a five-part key. The combined documents are
 * yielded one at a time from a single open connection.
 */
using System;
using System.Collections.Generic;
using Dapper;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Vista.po.v2.vendor_materials
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
        }

        /// <summary>
        /// The connection stays open until enumeration of the returned sequence ends, since the
        /// yields are inside its using block.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (SqlConnection conn = GetOpenConnection())
            {

                var vendorGroups = companyConfigSquashed.VendorGroups.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList();
                // companies is used only by the POJM query, as @JCCo_List; vendorGroups is shared
                // by all three queries.
                var companies = companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList();

                // Material and UM are trimmed of trailing whitespace here and in both child
                // queries, so the DeepEquals comparisons in the joins see the same text on both
                // sides; VendMatId is trimmed on POVM only.
                var povm = conn.QueryForJObjectWithCustomFields(
                    @"SELECT *
                        FROM POVM WITH (NOLOCK)
                        WHERE VendorGroup IN (@VendorGroup_List)
                        ORDER BY VendorGroup, Vendor, MatlGroup, Material, UM",
                    new Dictionary<string, object>()
                    {
                        {"@VendorGroup_List", vendorGroups },
                    },
                    propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>()
                    {
                        {"Material", JPropertyExtensions.TrimTrailingWhiteSpace},
                        {"UM", JPropertyExtensions.TrimTrailingWhiteSpace},
                        {"VendMatId", JPropertyExtensions.TrimTrailingWhiteSpace},
                    });

                // A child row is matched to a parent when VendorGroup, Vendor, MatlGroup, Material
                // and UM all compare equal. For example, a POJM row for Vendor 100, Material PIPE
                // and UM EA joins only the POVM row with that vendor, material and unit in the
                // same vendor and material groups. Those five key fields are removed from each
                // attached child. The second join does the same with POSM rows, which have no
                // company filter and are also ordered by VendMatId.
                var povm_pojm_posm = JoinParentAndChildren(povm, new ChildForJoin
                {
                    ParentPropertyNameToCreate = "JobOverrides",
                    Child = conn.QueryForJObjectWithCustomFields(
                        @"SELECT *
                                FROM POJM WITH (NOLOCK)
                                WHERE VendorGroup IN (@VendorGroup_List)
                                AND JCCo IN (@JCCo_List)
                                ORDER BY VendorGroup, Vendor, MatlGroup, Material, UM, JCCo, Job",
                        new Dictionary<string, object>()
                        {
                            {"@VendorGroup_List", vendorGroups },
                            {"@JCCo_List", companies },
                        },
                        propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>()
                        {
                            {"Material", JPropertyExtensions.TrimTrailingWhiteSpace},
                            {"UM", JPropertyExtensions.TrimTrailingWhiteSpace},
                        }),
                    Match = (p, c) =>
                        JToken.DeepEquals(p["VendorGroup"], c["VendorGroup"])
                        && JToken.DeepEquals(p["Vendor"], c["Vendor"])
                        && JToken.DeepEquals(p["MatlGroup"], c["MatlGroup"])
                        && JToken.DeepEquals(p["Material"], c["Material"])
                        && JToken.DeepEquals(p["UM"], c["UM"]),
                    ChildPropertiesToRemove = new List<string>()
                    {
                        "VendorGroup",
                        "Vendor",
                        "MatlGroup",
                        "Material",
                        "UM"
                    }
                },
                new ChildForJoin
                {
                    ParentPropertyNameToCreate = "SubstituteMaterials",
                    Child = conn.QueryForJObjectWithCustomFields(
                        @"SELECT *
                                FROM POSM WITH (NOLOCK)
                                WHERE VendorGroup IN (@VendorGroup_List)
                                ORDER BY VendorGroup, Vendor, MatlGroup, Material, UM, VendMatId",
                        new Dictionary<string, object>()
                        {
                            {"@VendorGroup_List", vendorGroups },
                        },
                        propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>()
                        {
                            {"Material", JPropertyExtensions.TrimTrailingWhiteSpace},
                            {"UM", JPropertyExtensions.TrimTrailingWhiteSpace},
                        }),
                    Match = (p, c) =>
                        JToken.DeepEquals(p["VendorGroup"], c["VendorGroup"])
                        && JToken.DeepEquals(p["Vendor"], c["Vendor"])
                        && JToken.DeepEquals(p["MatlGroup"], c["MatlGroup"])
                        && JToken.DeepEquals(p["Material"], c["Material"])
                        && JToken.DeepEquals(p["UM"], c["UM"]),
                    ChildPropertiesToRemove = new List<string>()
                    {
                        "VendorGroup",
                        "Vendor",
                        "MatlGroup",
                        "Material",
                        "UM"
                    }
                });

                // Each POVM document produced by the join, with its two child arrays, is yielded
                // in turn.
                foreach (var item in povm_pojm_posm)
                {
                    yield return item;
                }
            }
        }
    }
}
