/*
 * Reads reviewers from HQRV and attaches each reviewer's HQRP rows as a Users array, then yields
 * the reviewers as JObjects. Both queries share one lazily opened connection.
 */
using GnetLogger;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Velrilin.Attachments.Vista.hq.v2.reviewers
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = this.GetOpenConnection())
            {
                // Parent rows are sorted by Reviewer. Defaults are given for two columns that may
                // be missing from the result: Active = Y and ApproveWithoutData = N.
                var reviewers = conn.QueryForJObjectWithCustomFields(@"
                            SELECT * 
                            FROM HQRV WITH (NOLOCK) 
                            ORDER BY Reviewer",
                            propertiesToAddIfNotSelected: new List<JProperty>
                            {
                                new JProperty("Active", "Y"),
                                new JProperty("ApproveWithoutData", "N")
                            },
                            timeout: 60);

                // Children match a parent on a DeepEquals comparison of the Reviewer token. The
                // Reviewer key is removed from each child, leaving per-user fields such as
                // VPUserName. Children are ordered by Reviewer, then VPUserName, so one reviewer's
                // users appear in user-name order.
                var viewpointObjects = this.JoinParentAndChildren(reviewers, new ChildForJoin
                {
                    ParentPropertyNameToCreate = "Users",
                    Child = conn.QueryForJObjectWithCustomFields(@"
                                    SELECT * 
                                    FROM HQRP WITH (NOLOCK) 
                                    ORDER BY Reviewer, VPUserName",
                                    timeout: 60),
                    Match = (p, c) => JToken.DeepEquals(p["Reviewer"], c["Reviewer"]),
                    ChildPropertiesToRemove = new List<string> { "Reviewer" }
                });

                foreach (var viewpointObject in viewpointObjects)
                {
                    yield return viewpointObject;
                }
            }
        }
    }
}
