/*
 * Applies a queued change action to one vPREmployeeDailyTime row. HandleQueuedActionAsync
 * deserializes the input, checks whether the portal columns exist, resolves the target key with
 * Query.GetKey, and has KDS build a parameter object whose identity fields are overwritten by that
 * resolved key. The SET list comes from the raw JSON keys, so only fields the request actually
 * sent are updated, even though the parameter object carries every property. After the update the
 * row is read back with Query.GetRecord and upserted into DiffyCache under keyid/{KeyID}; any
 * exception becomes a failed outcome carrying its message.
 */
using Dapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessorUtil;
using Velrilin.Attachments.Vista.pr.v2.employee_daily_time._Models;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using PriviNia.Core;
using PriviNia.Core.SchemaTools;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.pr.v2.employee_daily_time.change
{
    public class Handler : Velrilin.Attachments.Vista.ActionProcessor.ActionHandlerBase
    {
        private static readonly string UPDATE_QUERY = @"
            UPDATE vPREmployeeDailyTime SET
                {0}
            WHERE
                KeyID = @KeyID";

        /// <summary>
        /// Keys are placed into SQL text, so only names of letters, digits and underscores that do
        /// not start with a digit are accepted; any other key is skipped without an error.
        /// </summary>
        private static readonly Regex COLUMN_NAME_PATTERN = new Regex(@"^[A-Za-z_][A-Za-z0-9_]*$");

        /// <summary>
        /// This builds the update clause. Returns empty string if there is nothing to update.
        /// </summary>
        /// <returns></returns>
        private string GetUpdateColumns(bool isKDSInstalled, JObject input)
        {
            var updateColumns = new List<string>();

            // Walks the raw request JSON rather than the typed input, so
            // {"__key":{...},"Notes":"x"} yields only "Notes = @Notes" and other columns keep
            // their stored values.
            foreach (var item in input)
            {
                if (item.Key == "__key")
                    continue;

                // The portal object is expanded into its members, or dropped when the portal is
                // not installed, so a request holding only portal fields then yields an empty
                // string.
                if (item.Key == InputBase.KDS_PROPERTY)
                {
                    if (isKDSInstalled)
                    {
                        // Each member becomes its own assignment, e.g. {"SMTripID":5} gives
                        // "SMTripID = @SMTripID", bound to the value WithKDSQueryParams moved to
                        // the top level.
                        updateColumns.AddRange(
                            ((JObject)item.Value)
                            .Where<KeyValuePair<string, JToken>>(kds => COLUMN_NAME_PATTERN.IsMatch(kds.Key))
                            .Select(kds => $"{kds.Key} = @{kds.Key}"));
                    }

                    continue;
                }

                if (!COLUMN_NAME_PATTERN.IsMatch(item.Key))
                    continue;

                updateColumns.Add($"{item.Key} = @{item.Key}");
            }
            return string.Join(",", updateColumns);
        }

        public Handler(
            ViewpointSystemConfig systemConfig,
            GnetLogger.ILogger logger,
            IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        { }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                using var conn = GetOpenConnection();

                // parse input JSON
                var input = JsonConvert.DeserializeObject<ChangeInput>(actionInstance.InputJson);

                // The same installed check drives both the parameter shape and whether portal keys
                // enter the SET list, so the two stay consistent.
                var isKDSInstalled = KDS.IsEmployeePortalInstalled(Query.EmployeeDailyTimeColumns(conn));

                // ============= FIND CORRECT KEY ==========================
                var key = await Query.GetKey(conn, DailyTimeItem.From(input));
                // A null result means GetKey matched no row.
                if (key == null)
                {
                    return ActionFailed("No records for provided key found in Vista DB", "", "Not Found");
                }
                // ============= END CORRECT KEY ===========================

                // ============= PROCESS REQUEST ===========================
                // build query param, input is not empty at this point
                object queryParams = isKDSInstalled
                    ? KDS.WithKDSQueryParams(input, key)
                    : KDS.NoKDSQueryParams(input, key);

                // Parses the raw JSON again because the typed ChangeInput cannot tell an omitted
                // field from one sent with its default value.
                var updateColumns = GetUpdateColumns(isKDSInstalled, JObject.Parse(actionInstance.InputJson));
                if (string.IsNullOrEmpty(updateColumns))
                {
                    // nothing to update
                    return QueuedActionHandlerOutcome.Failed(new
                    {
                        Errors = new[]
                        {
                            new { Message = "Nothing to be updated. Confirm whether KDS is installed." }
                        }
                    });
                }

                // update record
                await conn.ExecuteScalarAsync<long>(string.Format(UPDATE_QUERY, updateColumns), queryParams);
                // ============= END PROCESS REQUEST =======================

                return QueuedActionHandlerOutcome.Successful(
                    new { key.KeyID },
                    DiffyCache.Upsert(
                        actionInstance,
                        $"keyid/{key.KeyID}",
                        JObject.FromObject(await Query.GetRecord(conn, key))));
            }
            catch (Exception ex)
            {
                Logger.ErrorFormat("Unexpected error: {}", ex.Message);
                // Any failure, including a missing __key or a GetRecord that finds no row, ends
                // here as a failed outcome instead of an exception.
                return QueuedActionHandlerOutcome.Failed(new { Errors = new[] { new { ex.Message } } });
            }
        }
    }
}
