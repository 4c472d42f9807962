/*
 * Builds payroll group objects: PRGR rows for the configured companies are read as parents, and
 * PRGB and PRGV rows for the same companies are read as children and handed to
 * JoinParentAndChildren, with the parent properties Liabilities and LeaveCodes named for them. All
 * three queries share one connection and one IN list of company values. A child matches a parent
 * when both PRCo and PRGroup are equal, and those two keys are then listed for removal from the
 * child because the parent already carries them. Joined parents are yielded one at a time, so the
 * connection stays open until enumeration ends.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using System;
using System.Collections.Generic;
using System.Linq;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using System.Collections;
using System.Data.SqlClient;
using Dapper;
using static Velrilin.Attachments.Vista.ExtensionMethods.JPropertyExtensions;

namespace Velrilin.Attachments.Vista.pr.v2.groups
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

                // Only the parent rows get GLAcct trimmed of trailing whitespace; the child
                // queries pass no property operations.
                IEnumerable<JObject> parentObjects = 
                    conn.QueryForJObjectWithCustomFields(@"
    SELECT * 
    FROM PRGR WITH (NOLOCK) 
    WHERE PRCo in (@PRCo_List) 
    ORDER by PRCo, PRGroup", new Dictionary<string, object>()
    {
        {"@PRCo_List", companyInClauseList }
    },
    propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>()
    {
        {"GLAcct", JPropertyExtensions.TrimTrailingWhiteSpace }
    });

                // Match uses JToken.DeepEquals, which compares values rather than references; for
                // example a PRGB row with PRCo 1 and PRGroup 2 satisfies Match for the parent with
                // PRCo 1 and PRGroup 2 but not for the parent with PRCo 1 and PRGroup 3.
                var childForJoin_PRGB = new ChildForJoin()
                {
                    ParentPropertyNameToCreate = "Liabilities",
                    Child = 
                        conn.QueryForJObjectWithCustomFields(@"
    SELECT * 
    FROM PRGB WITH (NOLOCK) 
    WHERE PRCo in (@PRCo_List) 
    ORDER by PRCo, PRGroup, LiabCode", new Dictionary<string, object>()
    {
        {"@PRCo_List", companyInClauseList }
    }),
                    Match = (parent, child) => 
                        parent["PRCo"].DeepEquals(child["PRCo"]) &&
                        parent["PRGroup"].DeepEquals(child["PRGroup"]),
                    ChildPropertiesToRemove = new List<string>() { "PRCo", "PRGroup" }
                };

                var childForJoin_PRGV = new ChildForJoin()
                {
                    ParentPropertyNameToCreate = "LeaveCodes",
                    Child = 
                        conn.QueryForJObjectWithCustomFields(@"
    SELECT * 
    FROM PRGV WITH (NOLOCK) 
    WHERE PRCo in (@PRCo_List) 
    ORDER by PRCo, PRGroup, LeaveCode", new Dictionary<string, object>()
    {
        {"@PRCo_List", companyInClauseList }
    }),
                    Match = (parent, child) => 
                        parent["PRCo"].DeepEquals(child["PRCo"]) &&
                        parent["PRGroup"].DeepEquals(child["PRGroup"]),
                    ChildPropertiesToRemove = new List<string>() { "PRCo", "PRGroup" }
                };

                var joinedList = JoinParentAndChildren(parentObjects, childForJoin_PRGB, childForJoin_PRGV);

                foreach (var parentObject in joinedList)
                {
                    yield return parentObject;
                }
            }
        }
    }
}
