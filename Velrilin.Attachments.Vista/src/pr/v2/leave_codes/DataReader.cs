/*
 * Reads the leave codes (PRLV) of the configured companies and nests two child sets under each
 * code: accrual and usage details from PRAU, and leave level overrides from PRLVEarnLeave. All
 * three queries share one connection and one company list, and all are ordered by PRCo and
 * LeaveCode. JoinParentAndChildren attaches both child sets in one call using MatchLeave, then the
 * joined objects are yielded while the connection is open.
 */
using System.Data.SqlClient;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

using Velrilin.Attachments.Vista.CacheWriter;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Linq;

namespace Velrilin.Attachments.Vista.pr.v2.leave_codes
{
    public class DataReader : DataReaderBase
    {
        /// <summary>
        /// These queries read only the leave codes of the companies that companyConfigSquashed
        /// holds.
        /// </summary>
        private string _leaveCodeQuery =
            @"select * from PRLV with (nolock) where PRCo in (@PRCo_List) order by PRCo, LeaveCode";

        /// <summary>
        /// Shares the leave code ordering, so its rows follow the same key sequence as the parents.
        /// </summary>
        private string _accrualQuery =
            @"select * from PRAU with (nolock) where PRCo in (@PRCo_List) order by PRCo, LeaveCode";

        /// <summary>
        /// The third child source uses the same filter and ordering.
        /// </summary>
        private string _earnLeaveQuery =
            @"select * from PRLVEarnLeave with (nolock) where PRCo in (@PRCo_List) order by PRCo, LeaveCode";

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                // The list is built once and bound to @PRCo_List in all three queries, so the
                // parents and both child sets cover the same companies.
                var companyInList = companyConfigSquashed.Companies.Select(x => new DbConnectionExtensions.InClauseValue() { Value = x }).ToList();
                var objects = conn.QueryForJObjectWithCustomFields(_leaveCodeQuery, new Dictionary<string, object> { { "@PRCo_List", companyInList } });
                var accruals = conn.QueryForJObjectWithCustomFields(_accrualQuery, new Dictionary<string, object> { { "@PRCo_List", companyInList } });
                var leaveOverrides = conn.QueryForJObjectWithCustomFields(_earnLeaveQuery, new Dictionary<string, object> { { "@PRCo_List", companyInList } });

                // Each ChildForJoin creates its own property on the parent, so one leave code can
                // carry both arrays. PRCo and LeaveCode are removed from every child because the
                // parent already holds them. For example, code PRCo 1, LeaveCode "VAC" takes the
                // PRAU and PRLVEarnLeave rows that have those same two values.
                var joinedObjects = JoinParentAndChildren(
                    objects,
                    new ChildForJoin
                    {
                        ParentPropertyNameToCreate = "AccrualUsageDetails",
                        Child = accruals,
                        Match = MatchLeave,
                        ChildPropertiesToRemove = new List<string>{ "PRCo", "LeaveCode" }
                    },
                    new ChildForJoin
                    {
                        ParentPropertyNameToCreate = "LeaveLevelOverrides",
                        Child = leaveOverrides,
                        Match = MatchLeave,
                        ChildPropertiesToRemove = new List<string> {"PRCo", "LeaveCode"}
                    }
                );
                // Yielding inside the using block keeps the connection open until enumeration
                // ends.
                foreach (var o in joinedObjects)
                {
                    yield return o;
                }
            }
        }

        /// <summary>
        /// Compares PRCo and LeaveCode as strings through Value&lt;string&gt;. Numeric values
        /// compare by their text, and a key missing on both sides gives null on both sides, which
        /// counts as equal.
        /// </summary>
        private bool MatchLeave(JObject fst, JObject snd)
        {
            return fst.Value<string>("PRCo") == snd.Value<string>("PRCo")
                && fst.Value<string>("LeaveCode") == snd.Value<string>("LeaveCode");
        }
    }
}
