/*
 * Validates and posts an AR invoice batch, then reports which cache entries changed. The handler
 * loads the batch named by the input key and collects the KeyIDs of its ARBH rows. It runs
 * ExitCheck, locks the batch under the AR module and calls bspARBHVal. It stops if
 * CheckValidationByStatus reports errors, and otherwise calls bspARBHPost with the posting date.
 * On success it rereads the batch and returns an upsert for it plus a delete for each collected
 * row. All steps share one open connection, and ExitCheck runs once more in the finally block
 * whenever a batch was found.
 */
#region ---Using Directives---

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

using Dapper;

using GnetLogger;

using PriviNia.Core;
using PriviNia.Core.SystemInterface;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.dm.v2.attachments.@add;
using Velrilin.Attachments.Vista.shared;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Core.InterfaceSystem;

#endregion

namespace Velrilin.Attachments.Vista.ar.v2.batches.post;

public class BatchesPostHandler : PostActionHandlerBase
{
    public BatchesPostHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
        : base(systemConfig, logger, organizationContext, "", "", "", "")
    {
    }

    public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(
        ActionInstance actionInstance,
        CancellationToken cancellationToken)
    {
        Batch originalBatch = null;
        using var conn = GetOpenConnection();

        try
        {
            var input = JObject.Parse(actionInstance.InputJson);

            // An absent or empty PostedDate falls back to today at midnight in the sortable "s"
            // format, yyyy-MM-ddTHH:mm:ss.
            var postedDate = (string.IsNullOrEmpty(input["PostedDate"]?.Value<string>())) ? DateTime.Now.Date.ToString("s") : input["PostedDate"].Value<string>();

            originalBatch = await GetBatch(input, conn, "AR Invoice");

            if (originalBatch == null)
            {
                return Failed($"No batch found for the provided key: {input["__key"]}");
            }

            // Row ids are read before posting so the cache deletes can name them once the post has
            // run.
            var batchEntries = await GetBatchEntries(originalBatch, conn);

            var (success, errorMessage) = ExitCheck(conn, originalBatch, "AR Invoice", "ARBH");

            if (!success)
            {
                return Failed(errorMessage + ".");
            }

            (success, errorMessage) = LockBatch(conn, originalBatch, "AR");

            if (!success)
            {
                return Failed("Batch lock error: " + errorMessage + ".");
            }

            (success, errorMessage) = BspARBHVal(conn, originalBatch);
            // The post goes ahead only if CheckValidationByStatus returns no messages; any
            // messages are joined with commas into the failure text.
            var validationByStatusErrors = CheckValidationByStatus(originalBatch, conn);

            if (validationByStatusErrors.Any())
            {
                return Failed("Validation error: " + string.Join(", ", validationByStatusErrors));
            }

            (success, errorMessage) = BspARBHPost(conn, originalBatch, postedDate);

            if (!success)
            {
                return Failed("Post Error: " + errorMessage);
            }

            // Reread so the cached batch reflects its state after posting; the pre-post copy is
            // used if the reread finds nothing.
            var postedBatch = await GetBatch(input, conn, "AR Invoice") ?? originalBatch;
            return QueuedActionHandlerOutcome.Successful(data: new { Success = true }, cacheChanges: GetCacheChanges(postedBatch, batchEntries));
        }
        catch (Exception ex)
        {
            Logger.Warn(ex.Message, ex);
            return Failed(ex.Message);
        }
        finally
        {
            // Runs on success, on each failure return and after exceptions, before the connection
            // from the using declaration is disposed; its result is discarded.
            if (originalBatch != null)
            {
                ExitCheck(conn, originalBatch, "AR Invoice", "ARBH");
            }
        }
    }

    /// <summary>
    /// For example, entries 11 and 12 give deletes for keyid/11 and keyid/12 under
    /// "ar/2/data/batch_entries", next to one upsert of the batch under its own KeyId.
    /// </summary>
    private Dictionary<string, List<CacheChange>> GetCacheChanges(Batch originalBatch, IEnumerable<int> batchEntries)
    {
        return new Dictionary<string, List<CacheChange>>
        {
            {
                "ar/2/data/batches", new List<CacheChange>
                {
                    new()
                    {
                        Data = JObject.FromObject(originalBatch),
                        Key = $"keyid/{originalBatch.KeyId}",
                        Operation = "upsert",
                    },
                }
            },
            {
                "ar/2/data/batch_entries", batchEntries.Select(o => new CacheChange { Key = $"keyid/{o}", Operation = "delete" }).ToList()
            },
        };
    }

    /// <summary>
    /// Runs bspARBHPost with the header parameters, the posting date and source "AR Invoice". A
    /// return code of 0 means success, and the procedure's message, up to 60 characters, is passed
    /// back either way.
    /// </summary>
    private (bool success, string errorMessage) BspARBHPost(SqlConnection conn, Batch batch, string postedDate)
    {
        var parameters = GetBatchHeaderParameters(batch);

        parameters.Add("@dateposted", postedDate, DbType.DateTime, ParameterDirection.Input);
        parameters.Add("@source", "AR Invoice", DbType.String, ParameterDirection.Input);
        parameters.Add("@errmsg", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
        parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

        conn.Execute("bspARBHPost", parameters, commandType: CommandType.StoredProcedure);

        return (parameters.Get<int>("@rcode") == 0, parameters.Get<string>("@errmsg"));
    }

    private (bool success, string errorMessage) BspARBHVal(SqlConnection conn, Batch batch)
    {
        var parameters = GetBatchHeaderParameters(batch);

        parameters.Add("@source", "AR Invoice", DbType.String, ParameterDirection.Input);
        parameters.Add("@errmsg", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
        parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

        conn.Execute("bspARBHVal", parameters, commandType: CommandType.StoredProcedure);

        return (parameters.Get<int>("@rcode") == 0 && !(parameters.Get<int>("@rcode") == 0 && string.IsNullOrEmpty(parameters.Get<string>("@errmsg"))), parameters.Get<string>("@errmsg"));
    }

    private async Task<IEnumerable<int>> GetBatchEntries(Batch batch, SqlConnection conn)
    {
        // Selects by company, month and batch id only, so every ARBH row of the batch is returned
        // regardless of its sequence.
        return await conn.QueryAsync<int>("SELECT KeyID FROM ARBH WITH(NOLOCK) WHERE Co = @Co AND Mth = @Mth AND BatchId = @BatchId", batch);
    }
}
