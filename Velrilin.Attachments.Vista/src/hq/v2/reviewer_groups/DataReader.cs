/*
 * Reads reviewer groups from HQRG and nests each group's HQRD rows under a Reviewers property
 * before yielding the groups as JObjects. Both queries run on one connection that stays open until
 * enumeration ends. Defaults for Active and OptionalReviewerYN are supplied for rows that do not
 * return those columns.
 */
using GnetLogger;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;

namespace Velrilin.Attachments.Vista.hq.v2.reviewer_groups
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // The connection is opened lazily on first enumeration and is shared by both the
            // parent and the child query.
            using (var conn = this.GetOpenConnection())
            {
                // Parent rows are sorted by ReviewerGroup. Active is listed to be added with value
                // Y when the selected columns do not include it, so consumers can read Active on
                // every group.
                var reviewerGroups = conn.QueryForJObjectWithCustomFields(@"
                            SELECT * 
                            FROM HQRG WITH (NOLOCK) 
                            ORDER BY ReviewerGroup",
                            new Dictionary<string, object>
                            {
                                { "@MatlGroup_List", companyConfigSquashed.MaterialGroups.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList() }
                            },
                            propertiesToAddIfNotSelected: new List<JProperty>
                            {
                                new JProperty("Active", "Y")
                            },
                            timeout: 60);

                // A child belongs to a parent when their ReviewerGroup tokens are
                // DeepEquals-equal, which compares type as well as value. For example, the string
                // "10" does not match the integer 10. ReviewerGroup is then stripped from each
                // nested child, because the parent already carries it. Child rows are sorted by
                // ReviewerGroup, then Reviewer, and get defaults of Active = Y and
                // OptionalReviewerYN = N when those columns are absent.
                var viewpointObjects = this.JoinParentAndChildren(reviewerGroups, new ChildForJoin
                {
                    ParentPropertyNameToCreate = "Reviewers",
                    Child = conn.QueryForJObjectWithCustomFields(@"
                                    SELECT * 
                                    FROM HQRD WITH (NOLOCK) 
                                    ORDER BY ReviewerGroup, Reviewer",
                                    new Dictionary<string, object>
                                    {
                                        { "@MatlGroup_List", companyConfigSquashed.MaterialGroups.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList() }
                                    },
                                    propertiesToAddIfNotSelected: new List<JProperty>
                                    {
                                        new JProperty("Active", "Y"),
                                        new JProperty("OptionalReviewerYN", "N")
                                    },
                                    timeout: 60),
                    Match = (p, c) => JToken.DeepEquals(p["ReviewerGroup"], c["ReviewerGroup"]),
                    ChildPropertiesToRemove = new List<string> { "ReviewerGroup" }
                });

                // Rows are only produced as the caller pulls them, so the queries and the join run
                // on demand rather than at call time.
                foreach (var viewpointObject in viewpointObjects)
                {
                    yield return viewpointObject;
                }
            }
        }
    }
}
