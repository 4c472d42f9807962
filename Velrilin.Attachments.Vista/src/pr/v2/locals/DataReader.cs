/*
 * Reads PRLI rows for the configured companies as parents and PRLD rows as children, and joins
 * them so each parent gets an AdditionalDednLiab property holding its matching children. One
 * connection and one IN list of company values serve both queries, and the joined parents are
 * yielded lazily, keeping the connection open until enumeration finishes.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Linq;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using System.Collections;
using System.Data.SqlClient;
using Dapper;
using static Velrilin.Attachments.Vista.ExtensionMethods.JPropertyExtensions;

namespace Velrilin.Attachments.Vista.pr.v2.locals
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                var companyInClauseList = 
                    companyConfigSquashed
                    .Companies
                    .Select(a => new DbConnectionExtensions.InClauseValue() { Value = a})
                    .ToList();

                IEnumerable<JObject> parentObjects = conn.QueryForJObjectWithCustomFields(@"
    SELECT * 
    FROM PRLI WITH (NOLOCK) 
    WHERE PRCo in (@PRCo_List) 
    ORDER by PRCo, LocalCode", new Dictionary<string, object>()
    {
        {"@PRCo_List", companyInClauseList }
    });


                var children = conn.QueryForJObjectWithCustomFields(@"
    SELECT * 
    FROM PRLD WITH (NOLOCK) 
    WHERE PRCo in (@PRCo_List) 
    ORDER by PRCo, LocalCode, DLCode", new Dictionary<string, object>()
    {
        {"@PRCo_List", companyInClauseList },
    });

                // Matching needs both PRCo and LocalCode to be equal, so a LocalCode shared by two
                // companies stays separate; for example a PRLD row with PRCo 2 and a given
                // LocalCode matches only the PRLI row with PRCo 2 and that code. The two keys are
                // stripped from each child after matching.
                var childForJoin = new ChildForJoin()
                {
                    ParentPropertyNameToCreate = "AdditionalDednLiab",
                    Child = children,
                    Match = (parent, child) => 
                        parent["PRCo"].DeepEquals(child["PRCo"]) &&
                        parent["LocalCode"].DeepEquals(child["LocalCode"]),
                    ChildPropertiesToRemove = new List<string>() { "PRCo", "LocalCode" }
                };

                var joinedList = JoinParentAndChildren(parentObjects, childForJoin);

                foreach (var parentObject in joinedList)
                {
                    yield return parentObject;
                }
            }
        }
    }
}
