/*
 * Reads bills of materials from the Vista tables INBH (headers) and INBM (components) and returns
 * each header as a JObject with its components nested under it. Each read path queries headers,
 * then the components that share their key, and passes both lists to JoinParentAndChildren, which
 * pairs rows on INCo, LocGroup, MatlGroup and FinMatl. Lookups by KeyID and by natural key both go
 * through GetBillOfMatsComponentAndJoinWithParent on the connection they already opened.
 * GetBillOfMatKeyID only turns a natural key into a header KeyID.
 */
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Attachments.Vista._in.v2.bill_of_mats._Models;
using System.Collections.Generic;
using System.Data.SqlClient;
using System;
using System.Linq;
using GnetLogger;

namespace Velrilin.Attachments.Vista._in.v2.bill_of_mats
{
    public class BillOfMatsDataReader : DataReaderBase
    {
        public BillOfMatsDataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger) { }

        /// <summary>
        /// This is a lazy iterator, so no query runs until the caller enumerates. Each company gets
        /// its own connection, which stays open while that company's joined objects are yielded and
        /// is disposed before the next company's connection opens.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (var company in companyConfigSquashed.Companies)
            {
                using (var conn = GetOpenConnection())
                {

                    // FinMatl is trimmed in both the header and the component queries so the
                    // DeepEquals match compares the same text; trimming only one side would leave
                    // padded values unmatched.
                    var billOfMats = conn.QueryForJObjectWithCustomFields(
                        @"SELECT *
                                FROM INBH (NOLOCK)
                                WHERE INCo = @Co
                                ORDER BY INCo, LocGroup, MatlGroup, FinMatl", new Dictionary<string, object>() { { "@Co", company } },
                        propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>() { { "FinMatl", JPropertyExtensions.TrimTrailingWhiteSpace } });

                    var billOfMatsComponents = conn.QueryForJObjectWithCustomFields(
                        @"SELECT *
                            FROM INBM (NOLOCK)
                            WHERE INCo = @Co
                            ORDER BY INCo, LocGroup, MatlGroup, FinMatl, CompMatl", new Dictionary<string, object>() { { "@Co", company } },
                        propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>() { { "FinMatl", JPropertyExtensions.TrimTrailingWhiteSpace }, { "CompMatl", JPropertyExtensions.TrimTrailingWhiteSpace } });

                    var billOfMatsAndComponentsJoined = JoinParentAndChildren(billOfMats, billOfMatsComponents);

                    foreach (var loaderPhase in billOfMatsAndComponentsJoined)
                        yield return loaderPhase;
                }
            }
        }

        /// <summary>
        /// Returns the header with this KeyID joined with its components, or null when the join
        /// yields nothing.
        /// </summary>
        public JObject GetBillOfMatByKeyID(long keyID)
        {
            using (var conn = GetOpenConnection())
            {
                var billOfMats = conn.QueryForJObjectWithCustomFields(
                        @"SELECT *
                            FROM INBH (NOLOCK)
                            WHERE KeyID = @KeyID
                            ORDER BY INCo, LocGroup, MatlGroup, FinMatl", new Dictionary<string, object>() { { "@KeyID", keyID } },
                        propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>() { { "FinMatl", JPropertyExtensions.TrimTrailingWhiteSpace } });

                return GetBillOfMatsComponentAndJoinWithParent(keyID, conn, billOfMats);
            }
        }

        private JObject GetBillOfMatsComponentAndJoinWithParent(long keyID, SqlConnection conn, IEnumerable<JObject> billOfMats)
        {
            // Joining to INBH limits the components to those of the header with this KeyID, on the
            // same four columns the in-memory join matches on.
            var billOfMatsComponents = conn.QueryForJObjectWithCustomFields(
                  @"SELECT d.*
                  FROM INBH (NOLOCK) h 
                  JOIN INBM (NOLOCK) d ON
                    h.INCo = d.INCo AND
                    h.LocGroup = d.LocGroup AND
                    h.MatlGroup = d.MatlGroup AND
                    h.FinMatl = d.FinMatl
                  WHERE h.KeyID = @KeyID
                  ORDER BY h.INCo, h.LocGroup, h.MatlGroup, h.FinMatl, d.CompMatl", new Dictionary<string, object>() { { "@KeyID", keyID } },
                  propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>() { { "FinMatl", JPropertyExtensions.TrimTrailingWhiteSpace }, { "CompMatl", JPropertyExtensions.TrimTrailingWhiteSpace } });


            // FirstOrDefault returns null when the join yields no object.
            return JoinParentAndChildren(billOfMats, billOfMatsComponents).FirstOrDefault();
        }

        private IEnumerable<JObject> JoinParentAndChildren(IEnumerable<JObject> billOfMats, IEnumerable<JObject> billOfMatsComponents)
        {
            // A child goes to a parent when all four key columns are deep-equal. The four listed
            // columns repeat the parent's values and are named for removal from each child.
            return JoinParentAndChildren(billOfMats, new ChildForJoin
            {
                ParentPropertyNameToCreate = "Components",
                Child = billOfMatsComponents,

                Match = (p, c) =>
                    JToken.DeepEquals(p["INCo"], c["INCo"]) &&
                    JToken.DeepEquals(p["LocGroup"], c["LocGroup"]) &&
                    JToken.DeepEquals(p["MatlGroup"], c["MatlGroup"]) &&
                    JToken.DeepEquals(p["FinMatl"], c["FinMatl"]),

                ChildPropertiesToRemove = new List<string>() { "INCo", "LocGroup", "MatlGroup", "FinMatl" }
            });
        }

        /// <summary>
        /// Returns null when no header row comes back or the first row has no KeyID.
        /// </summary>
        internal JObject GetBillOfMatByNaturalKey(BillOfMatsKey objectKey)
        {
            using (var conn = GetOpenConnection())
            {
                var billOfMats = conn.QueryForJObjectWithCustomFields(
                  @"SELECT *
                  FROM INBH (NOLOCK)
                  WHERE INCo = @INCo AND LocGroup = @LocGroup AND FinMatl = @FinMatl 
                  ORDER BY INCo, LocGroup, MatlGroup, FinMatl", new Dictionary<string, object>()
                      {
                    { "@INCo", objectKey.INCo },
                    { "@LocGroup", objectKey.LocGroup },
                    { "@MatlGroup", objectKey.MatlGroup },
                    { "@FinMatl", objectKey.FinMatl }
                      }, propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>() { { "FinMatl", JPropertyExtensions.TrimTrailingWhiteSpace } });

                if (!billOfMats.Any() || billOfMats.First()["KeyID"] == null)
                {
                    return null;
                }

                // The first row's KeyID drives the component query on the same open connection.
                var keyID = billOfMats.First()["KeyID"].Value<int>();

                return GetBillOfMatsComponentAndJoinWithParent(keyID, conn, billOfMats);
            }
        }

        /// <summary>
        /// objectKey is the Dapper parameter object, so its properties bind to the same-named
        /// parameters. ExecuteScalar&lt;long&gt; reads the first column of the first row and yields
        /// 0 when no row matches.
        /// </summary>
        internal long GetBillOfMatKeyID(BillOfMatsKey objectKey)
        {
            using (var conn = GetOpenConnection())
            {
                string query = "INCo = @INCo AND LocGroup = @LocGroup AND FinMatl = @FinMatl";
                
                // When MatlGroup is null the filter is left out, so INCo 1, LocGroup 2, FinMatl
                // "X" matches headers in any material group.
                if (objectKey.MatlGroup != null)
                {
                    query += " AND MatlGroup = @MatlGroup ";
                }

                return conn.ExecuteScalar<long>(@"SELECT KeyID
                  FROM INBH (NOLOCK)
                  WHERE " + query, objectKey);
            }
        }
    }
}
