/*
 * Adds one employee daily time entry from a queued action and returns the stored row. The handler
 * deserializes the input JSON and assigns a sequence number when none was given. It then reads the
 * table's columns to choose between the full insert, with job, work order, trip, GPS and audit
 * fields, and the basic one; both return the new identity. It reads back the inserted row's key
 * fields, loads the full record and pairs a cache upsert keyed by KeyID with the success outcome.
 * Any exception is logged and turned into a failed outcome that carries the message.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.pr.v2.employee_daily_time._Models;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessorUtil;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Vista.pr.v2.employee_daily_time.add
{
    public class Handler : ActionHandlerBase
    {
        /// <summary>
        /// Insert that includes the KDS-only columns; the trailing SELECT SCOPE_IDENTITY() hands
        /// the new row's identity back to ExecuteScalarAsync as its KeyID.
        /// </summary>
        private static readonly string INSERT_WITH_KDS_QUERY = @"
            INSERT INTO vPREmployeeDailyTime (
                PRCo,          Employee,
                Date,          Seq,        StartTime,
                StopTime,      BreakHours, Notes,
                UniqueAttchID,

                -- KDS FIELDS ONLY
                JCJMKeyID,        JCJPKeyID,          SMWorkOrderScopeID,
                SMPayType,        SMTripID,           StartGPSLong,
                StartGPSLat,      StopGPSLong,        StopGPSLat,
                AddedToHQBCKeyID, DateCreated,
                DateModified,     CreatedByUserKeyID, ModifiedByUserKeyID
            ) VALUES (
                @PRCo,          @Employee,
                @Date,          @Seq,        @StartTime,
                @StopTime,      @BreakHours, @Notes,
                @UniqueAttchID,

                -- KDS FIELDS ONLY
                @JCJMKeyID,        @JCJPKeyID,          @SMWorkOrderScopeID,
                @SMPayType,        @SMTripID,           @StartGPSLong,
                @StartGPSLat,      @StopGPSLong,        @StopGPSLat,
                @AddedToHQBCKeyID, @DateCreated,
                @DateModified,     @CreatedByUserKeyID, @ModifiedByUserKeyID
            );

            SELECT SCOPE_IDENTITY();";

        /// <summary>
        /// Same insert restricted to the base columns, used when the column check reports no KDS;
        /// the parameter object must supply each of these names.
        /// </summary>
        private static readonly string INSERT_NO_KDS_QUERY = @"
            INSERT INTO vPREmployeeDailyTime (
                PRCo,          Employee,
                Date,          Seq,        StartTime,
                StopTime,      BreakHours, Notes,
                UniqueAttchID
            ) VALUES (
                @PRCo,          @Employee,
                @Date,          @Seq,        @StartTime,
                @StopTime,      @BreakHours, @Notes,
                @UniqueAttchID
            );

            SELECT SCOPE_IDENTITY();";

        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        { }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {

            try
            {
                using (var con = GetOpenConnection())
                {
                    var input = JsonConvert.DeserializeObject<AddInput>(actionInstance.InputJson);

                    // A null or zero Seq is replaced by the next free number for that company,
                    // employee and date; for example, an existing maximum of 3 gives 4. Any
                    // nonzero value from the caller is kept unchanged.
                    input.Seq = input.Seq.GetValueOrDefault() == 0 ? GetNextSeq(con, input) : input.Seq;

                    // The table's column list decides the variant, and the SQL text and parameter
                    // set below are both picked from this one flag so that they stay matched.
                    bool kdsInstalled = KDS.IsEmployeePortalInstalled(Query.EmployeeDailyTimeColumns(con));

                    var sql    = kdsInstalled ? INSERT_WITH_KDS_QUERY : INSERT_NO_KDS_QUERY;
                    var parms  = kdsInstalled ? KDS.WithKDSQueryParams(input) : KDS.NoKDSQueryParams(input);
                    // Returns the identity selected at the end of the chosen insert.
                    var keyId  = await con.ExecuteScalarAsync<long>(sql, parms);
                    // Re-reads only the key columns of the new row by the returned KeyID, which
                    // gives the outcome its payload and the cache key.
                    var record = con
                        .Query<DailyTimeItem>("SELECT PRCo, Employee, Date, Seq, KeyID FROM vPREmployeeDailyTime WITH(NOLOCK) WHERE KeyID = @keyID", new { keyID = keyId })
                        .FirstOrDefault();

                    // The success outcome carries the key fields together with a cache upsert
                    // under "keyid/{KeyID}", whose data is the full record loaded by
                    // Query.GetRecord.
                    var actionOutcome =
                        QueuedActionHandlerOutcome.Successful(
                            record,
                            DiffyCache.Upsert(
                                actionInstance,
                                $"keyid/{record.KeyID}",
                                JObject.FromObject(await Query.GetRecord(con, record))
                            )
                        );

                    return actionOutcome;
                }
            }
            catch (Exception e)
            {
                Logger.ErrorFormat("Unexpected error: {}", e.Message);
                // Errors are returned as an "errors" array of objects with a "text" field, which
                // is the same shape EmployeeActionFailedResponse serializes.
                return QueuedActionHandlerOutcome.Failed(new {
                    errors = new[] {
                        new { text = e.Message }
                    }
                });
            }
        }

        /// <summary>
        /// Returns one more than the highest Seq for the same PRCo, Employee and Date, or 1 when no
        /// rows match, because MAX over no rows yields NULL.
        /// </summary>
        private static int GetNextSeq(System.Data.SqlClient.SqlConnection con, AddInput input)
        {
            var sql = @"SELECT 
	                MAX(Seq)
                FROM 
	                vPREmployeeDailyTime with(NOLOCK)
                WHERE 
	                PRCo = @PRCo AND 
	                Employee = @Employee AND 
	                [Date] = @Date";
            var seq = con.ExecuteScalar<int?>(sql, input);

            if (!seq.HasValue) { return 1; }

            return seq.Value + 1;
        }
    }
}
