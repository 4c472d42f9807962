/*
 * Reads inventory location materials from INMT, each with its additional units of measure from
 * INMU nested under it, for bulk loads and single-record refreshes. For a bulk load, each company
 * gets its own connection and two queries sorted on the same key columns. JoinParentAndChildren
 * pairs the rows, and the results are yielded lazily, so each connection stays open until the
 * caller has enumerated that company's items. A single-KeyID fetch runs the same pairing, and a
 * key lookup resolves a KeyID from either the id or the natural key.
 */
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista._in.v2.location_mats._Models;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista._in.v2.location_mats
{
    public class LocationMatDataReader : DataReaderBase
    {
        public LocationMatDataReader(ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger) : base(systemConfig, logger) { }

        /// <summary>
        /// Yields parent rows company by company. Because this is an iterator, no query runs until
        /// the caller starts enumerating, and disposing the enumerator early disposes the
        /// connection that is open at that point.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (var companyNumber in companyConfigSquashed.Companies)
            {
                using (var conn = GetOpenConnection())
                {
                    var iNMT = conn.QueryForJObjectWithCustomFields(
                            "SELECT *\r\n                            FROM INMT (NOLOCK)\r\n                            WHERE INCo = @Co\r\n                            ORDER BY INCo, MatlGroup, Material, Loc",
                            new Dictionary<string, object>
                            {
                                { "@Co", companyNumber }
                            },
                            propertiesToAddIfNotSelected: GetINMTPropertiesToAddIfNotSelected(),
                            propertyOperations: GetINMTPropertyOperations());

                    var iNMU = conn.QueryForJObjectWithCustomFields(
                            "SELECT *\r\n                                    FROM INMU (NOLOCK)\r\n                                    WHERE INCo = @Co\r\n                                    ORDER BY INCo, MatlGroup, Material, Loc, UM",
                            new Dictionary<string, object>
                            {
                                { "@Co", companyNumber }
                            },
                            propertyOperations: GetINMUPropertyOperations());

                    var locationMatObjs = JoinParentAndChildren(iNMT, iNMU);
                    foreach (var locationMat in locationMatObjs)
                    {
                        yield return locationMat;
                    }
                }
            }
        }

        /// <summary>
        /// An INMU row is matched to an INMT row only when INCo, MatlGroup, Material and Loc are
        /// all deep-equal. Matched rows are configured to go under the parent's AddlUMs property,
        /// with those four key fields listed for removal from each child.
        /// </summary>
        private IEnumerable<JObject> JoinParentAndChildren(
            IEnumerable<JObject> inmt,
            IEnumerable<JObject> inmu)
        {
            return JoinParentAndChildren(inmt, new ChildForJoin
            {
                ParentPropertyNameToCreate = "AddlUMs",
                Child = inmu,
                Match = (p, c) => JToken.DeepEquals(p["INCo"], c["INCo"]) &&
                    JToken.DeepEquals(p["MatlGroup"], c["MatlGroup"]) && 
                    JToken.DeepEquals(p["Material"], c["Material"]) &&
                    JToken.DeepEquals(p["Loc"], c["Loc"]),
                ChildPropertiesToRemove = ["INCo", "MatlGroup", "Material", "Loc"]
            });
        }

        /// <summary>
        /// Material and Loc are trimmed here and in GetINMTPropertyOperations, so the DeepEquals
        /// match compares trimmed text on both sides. A value padded on one side only would not
        /// match.
        /// </summary>
        private static Dictionary<string, System.Func<JProperty, JProperty>> GetINMUPropertyOperations()
        {
            return new Dictionary<string, System.Func<JProperty, JProperty>>()
            {
                { "Material", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "Loc", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "UM", JPropertyExtensions.TrimTrailingWhiteSpace }
            };
        }

        private static Dictionary<string, System.Func<JProperty, JProperty>> GetINMTPropertyOperations()
        {
            return new Dictionary<string, System.Func<JProperty, JProperty>>()
            {
                { "Loc", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "Material", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "PhyLoc", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "CostPhase", JPropertyExtensions.TrimTrailingWhiteSpace }
            };
        }

        /// <summary>
        /// UpdateAvgCostSumOfComponents is given "N" for INMT rows, and a new list is built on each
        /// call.
        /// </summary>
        private static List<JProperty> GetINMTPropertiesToAddIfNotSelected()
        {
            return [
                new JProperty("UpdateAvgCostSumOfComponents", "N")
            ];
        }

        /// <summary>
        /// Loads one INMT row by KeyID and the INMU rows that share its four key columns, joined in
        /// SQL back to that parent. Returns null when no INMT row has the KeyID, because
        /// FirstOrDefault then finds nothing.
        /// </summary>
        internal async Task<JObject> GetLocationMatAsync(long keyID)
        {
            using (var conn = GetOpenConnection())
            {
                var inmt = conn.QueryForJObjectWithCustomFields(
                        "SELECT *\r\n                        FROM INMT (NOLOCK)\r\n                        WHERE KeyID = @KeyID",
                        new Dictionary<string, object>
                        {
                                { "@KeyID", keyID }
                        },
                        propertiesToAddIfNotSelected: GetINMTPropertiesToAddIfNotSelected(),
                        propertyOperations: GetINMTPropertyOperations());

                var inmu = conn.QueryForJObjectWithCustomFields(
                        "SELECT u.*\r\n                        FROM INMT t(NOLOCK)\r\n                        JOIN INMU u (NOLOCK) ON\r\n                            t.INCo = u.INCo AND\r\n                            t.MatlGroup = u.MatlGroup AND\r\n                            t.Material = u.Material AND\r\n                            t.Loc = u.Loc\r\n                        WHERE t.KeyID = @KeyID\r\n                        ORDER BY Loc, UM",
                        new Dictionary<string, object>
                        {
                                { "@KeyID", keyID }
                        },
                        propertyOperations: GetINMUPropertyOperations());

                var joinedData = JoinParentAndChildren(inmt, inmu);
                return joinedData.FirstOrDefault();
            }
        }

        internal long? GetLocationMatsKeyId(LocationMatKey locationMatsKey)
        {
            using (var conn = GetOpenConnection())
            {
                var whereClause = "";
                if (locationMatsKey.KeyID == 0)
                {
                    whereClause = " INCo = @INCo AND Loc = @Loc AND Material = @Material "; 
                    if (locationMatsKey.MatlGroup != 0)
                    {
                        whereClause += " AND MatlGroup = @MatlGroup "; 
                    }
                }
                else
                {
                    whereClause = " KeyID = @KeyID ";
                }
                // Only fixed clause text is concatenated here. Dapper binds @INCo, @Loc,
                // @Material, @MatlGroup and @KeyID from the key object's properties of the same
                // names.
                string sql = @"
                SELECT KeyID
                FROM INMT (NOLOCK) 
                WHERE " + whereClause;

                // Reading the result as long? makes a missing row come back as null rather than 0.
                return conn.ExecuteScalar<long?>(sql, locationMatsKey);
            }
        }
    }
}
