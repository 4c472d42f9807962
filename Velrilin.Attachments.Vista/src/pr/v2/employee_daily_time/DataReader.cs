using System.Collections.Generic;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using Newtonsoft.Json.Linq;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Vista.pr.v2.employee_daily_time
{
    /// <summary>
    /// Reads employee daily time rows for the data cache, choosing the column list that the
    /// installed schema supports.
    /// </summary>
    public class DataReader : DataReaderBase
    {
        private readonly string QUERY_NO_EMPLOYEE_PORTAL = @"
            SELECT
                [PRCo]          [PRCo],
                [Employee]      [Employee],
                [Date]          [Date],
                [Seq]           [Seq],
                [StartTime]     [StartTime],
                [StopTime]      [StopTime],
                [BreakHours]    [BreakHours],
                [Notes]         [Notes],
                [UniqueAttchID] [UniqueAttchID],
                [KeyID]         [KeyID]
            FROM
                [vPREmployeeDailyTime] (NOLOCK)
            WHERE
                [PRCo] IN (@PRCo_List)";

        /// <summary>
        /// Adds the job, service, GPS and audit columns; selecting them where they do not exist
        /// would fail the query.
        /// </summary>
        private readonly string QUERY_WITH_EMPLOYEE_PORTAL = @"
            SELECT
                [PRCo]                [PRCo],
                [Employee]            [Employee],
                [Date]                [Date],
                [Seq]                 [Seq],
                [StartTime]           [StartTime],
                [StopTime]            [StopTime],
                [BreakHours]          [BreakHours],
                [Notes]               [Notes],
                [UniqueAttchID]       [UniqueAttchID],
                [KeyID]               [KeyID],

                -- JCJMKeyID to ModifiedByUserKeyID are avaiable only for systems with KDS/Keystyle/Employee Portal installed.
                [JCJMKeyID]           [JCJMKeyID],
                [JCJPKeyID]           [JCJPKeyID],
                [SMWorkOrderScopeID]  [SMWorkOrderScopeID],
                [SMPayType]           [SMPayType],
                [SMTripID]            [SMTripID],
                [StartGPSLong]        [StartGPSLong],
                [StartGPSLat]         [StartGPSLat],
                [StopGPSLong]         [StopGPSLong],
                [StopGPSLat]          [StopGPSLat],
                [AddedToHQBCKeyID]    [AddedToHQBCKeyID],
                [DateCreated]         [DateCreated],
                [DateModified]        [DateModified],
                [CreatedByUserKeyID]  [CreatedByUserKeyID],
                [ModifiedByUserKeyID] [ModifiedByUserKeyID]
            FROM
                [vPREmployeeDailyTime] (NOLOCK)
            WHERE
                [PRCo] IN (@PRCo_List)";

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger)
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (SqlConnection conn = GetOpenConnection())
            {
                // The column set is checked on each read, per connection, so the extra columns are
                // requested only when the view has them.
                string QUERY = KDS.IsEmployeePortalInstalled(Query.EmployeeDailyTimeColumns(conn)) ? QUERY_WITH_EMPLOYEE_PORTAL : QUERY_NO_EMPLOYEE_PORTAL;

                // Only rows of the configured companies are returned.
                var companyInList = companyConfigSquashed.Companies.Select(x => new DbConnectionExtensions.InClauseValue() { Value = x }).ToList();
                foreach (var entity in conn.QueryForJObjectWithCustomFields(QUERY, new Dictionary<string, object> { { "@PRCo_List", companyInList } }))
                    yield return entity;
            }
        }
    }
}
