/*
 * Reads the employee leave rows (PREL) of the configured companies and attaches each row's accrual
 * and usage overrides from PRLB. Both queries run on one connection with one company list, and
 * both are ordered by PRCo, Employee and LeaveCode. JoinParentAndChildren pairs the rows through
 * MatchLeave. The joined objects are yielded while the connection is open.
 */
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

using Velrilin.Attachments.Vista.CacheWriter;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.pr.v2.employee_leaves
{
    public class DataReader : DataReaderBase
    {
        /// <summary>
        /// Only the configured companies' employees are returned.
        /// </summary>
        private string _employeeLeavesQuery = @"select * from PREL with (nolock) where PRCo in (@PRCo_List) order by PRCo, Employee, LeaveCode";

        /// <summary>
        /// Uses the same filter and ordering as the leave query, so each child lines up with its
        /// parent key.
        /// </summary>
        private string _accrualQuery = @"select * from PRLB with (nolock) where PRCo in (@PRCo_List) order by PRCo, Employee, LeaveCode";

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) 
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                var companyInList = companyConfigSquashed.Companies.Select(x => new DbConnectionExtensions.InClauseValue() { Value = x }).ToList();
                var objects = conn.QueryForJObjectWithCustomFields(_employeeLeavesQuery, new Dictionary<string, object> { { "@PRCo_List", companyInList } });
                // The second query runs on the same open connection and reuses the same company
                // list.
                var accruals = conn.QueryForJObjectWithCustomFields(_accrualQuery, new Dictionary<string, object> { { "@PRCo_List", companyInList } });

                // Matched PRLB rows go into "AccrualUsageOverrides" with their three key columns
                // removed, since the parent row already carries PRCo, Employee and LeaveCode.
                var joinedObjects = JoinParentAndChildren(
                    objects,
                    new ChildForJoin
                    {
                        ParentPropertyNameToCreate = "AccrualUsageOverrides",
                        Child = accruals,
                        Match = MatchLeave,
                        ChildPropertiesToRemove = new List<string> { "PRCo", "Employee", "LeaveCode" }
                    }
                );
                foreach(var o in joinedObjects)
                {
                    yield return o;
                }
            }
        }

        /// <summary>
        /// Compares the three key properties as strings through Value&lt;string&gt;, so a numeric 1
        /// on both sides becomes "1" and they match. A property missing on both sides gives null on
        /// both sides, which also counts as equal.
        /// </summary>
        private bool MatchLeave(JObject fst, JObject snd)
        {
            return fst.Value<string>("PRCo") == snd.Value<string>("PRCo")
                && fst.Value<string>("Employee") == snd.Value<string>("Employee")
                && fst.Value<string>("LeaveCode") == snd.Value<string>("LeaveCode");
        }
    }
}
