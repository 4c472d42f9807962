/*
 * Streams each HQPO row as a JSON object that carries its matching HQPD rows. Both tables are read
 * over one open connection. The child rows are attached to a parent when Country, State and
 * PriceIndex match. Results are yielded lazily, so the connection stays open until the caller
 * finishes or disposes the enumeration.
 */
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.hq.v2.escalation_indexes
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, PriviNia.Core.SystemInterface.CacheWriterObjectConfig config) : base(systemConfig, logger) { }

        protected override System.Collections.Generic.IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                // Both queries sort on the same three key columns, and the child query adds Seq
                // last, so the child rows for one key come back in Seq order.
                var masters = conn.QueryForJObjectWithCustomFields(@"
                            SELECT * 
                            FROM HQPO WITH (NOLOCK) 
                            ORDER BY Country, State, PriceIndex");

                // Matching children go under a new "MonthlyIndex" property with their three key
                // columns removed, because they repeat the parent's values. JToken.DeepEquals
                // compares JSON content, so a key that is null or missing on both sides still
                // counts as a match.
                var childrenForJoin = new ChildForJoin
                {
                    ParentPropertyNameToCreate = "MonthlyIndex",
                    Child = conn.QueryForJObjectWithCustomFields(@"
                                    SELECT * 
                                    FROM HQPD WITH (NOLOCK) 
                                    ORDER BY Country, State, PriceIndex, Seq"),
                    Match = (p, c) => JToken.DeepEquals(p["Country"], c["Country"])
                        && JToken.DeepEquals(p["State"], c["State"])
                        && JToken.DeepEquals(p["PriceIndex"], c["PriceIndex"]),
                    ChildPropertiesToRemove = new System.Collections.Generic.List<string> { "Country", "State", "PriceIndex" }
                };

                foreach (var j in JoinParentAndChildren(masters, childrenForJoin))
                {
                    yield return j;
                }
            }
        }
    }
}
