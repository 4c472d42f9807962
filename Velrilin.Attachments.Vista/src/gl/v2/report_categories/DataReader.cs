/*
 * Builds report category objects by reading every GLMajorCategory row and nesting the
 * GLMinorCategory rows that share its MajorCategory under a "MinorCategories" property. No company
 * filter is applied here.
 */
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.gl.v2.report_categories
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
                            : base(systemConfig, logger)
        {
        }

        /// <summary>
        /// The companyConfigSquashed argument is not used, because the category tables are read
        /// without a company filter.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Both queries run on this one connection, which stays open for as long as the caller
            // is still enumerating.
            using (var conn = GetOpenConnection())
            {
                // Children are matched with JToken.DeepEquals on MajorCategory, so both type and
                // value must agree. MajorCategory is then removed from each child because the
                // parent already holds it. Both queries sort by MajorCategory first, so the two
                // result sets run in the same order.
                foreach (var obj in
                    JoinParentAndChildren(
                        
                            conn.QueryForJObjectWithCustomFields
                            (@"SELECT *
                            FROM GLMajorCategory WITH (NOLOCK)
                            ORDER BY MajorCategory"),
                        new ChildForJoin
                        {
                            ParentPropertyNameToCreate = "MinorCategories",
                            Child =
                                conn
                                    .QueryForJObjectWithCustomFields(
                                @"SELECT *
                                FROM GLMinorCategory WITH (NOLOCK)
                                ORDER BY MajorCategory, MinorCategory"),
                            Match = (p, c) => JToken.DeepEquals( p["MajorCategory"],c["MajorCategory"]),
                            ChildPropertiesToRemove = new List<string> { "MajorCategory" }
                        }
                        
                        ))
                    yield return obj;
            }
        }
    }
}
