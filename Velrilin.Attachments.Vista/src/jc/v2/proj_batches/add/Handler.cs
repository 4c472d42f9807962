/*
 * Creates a projection batch and fills it with entries, then pushes those entries to the data
 * cache. The handler passes the 'JC Projctn' source, JCPB table and jc/2/data/proj_batches path to
 * BatchAddHandlerBase. After the batch exists, AfterBatchCreate hands entry creation to the
 * proj_bat_entries change handler inside the same transaction. GetCacheChanges rereads the batch's
 * entries and writes them to the cache in pages of 500 through an HTTP client. It returns an
 * insert for the batch plus any entries whose page failed.
 */
using FluentValidation;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.jc.v2.proj_bat_entries.change;
using PriviNia.Core;
using PriviNia.Core.Extensions;
using PriviNia.Core.SystemInterface;
using GnetLogger;
using GnetLogger.Models;
using Velrilin.Core;
using Velrilin.Core.InterfaceSystem;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.jc.v2.proj_bat_entries;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.shared;

namespace Velrilin.Attachments.Vista.jc.v2.proj_batches.@add
{
    public class Handler : BatchAddHandlerBase
    {
        private readonly IHttpClientFactory _httpClientFactory;
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext,
            IHttpClientFactory httpClientFactory)
            : base(systemConfig, logger, organizationContext, "JC Projctn", "JCPB", "jc/2/data/proj_batches")
        {
            // A missing factory fails at construction instead of later inside GetCacheChanges.
            _httpClientFactory = httpClientFactory ?? throw new ArgumentNullException(nameof(httpClientFactory));
        }

        protected override async Task<BaseEventReturn> AfterBatchCreate(JObject inputJObject, Batch batch, IDbTransaction transaction)
        {
            var errors = new List<ActionError>();

            //Create Entries
            var entriesHandler = new Velrilin.Attachments.Vista.jc.v2.proj_bat_entries.change.Handler(SystemConfig, Logger, OrganizationContext);
            // CreateEntries runs on the caller's transaction, so the entries stand or fall with
            // the new batch.
            var (success, message) = await entriesHandler.CreateEntries(inputJObject, batch, transaction);
            // Any message is recorded as an error tagged bspJCProjTableFill, even when
            // CreateEntries reports success.
            if (!String.IsNullOrWhiteSpace(message))
            {
                errors.Add(new ActionError { Source = { "bspJCProjTableFill" }, Text = message });
            }

            // Success follows the CreateEntries flag alone; a non-empty error list does not turn
            // it false.
            return new BaseEventReturn { Success = success, Errors = errors };
        }
        protected override Dictionary<string, List<CacheChange>> GetCacheChanges(Batch batch)
        {
            var batchEntryDataReader = new Velrilin.Attachments.Vista.jc.v2.proj_bat_entries.DataReader(SystemConfig, Logger);
            // The batch month is passed to the entry reader as a yyyy-MM-dd string.
            var insertedEntries = batchEntryDataReader.GetBatchEntries(batch.Co, batch.Mth.ToString("yyyy-MM-dd"), batch.BatchId)
                .Select(i => new CacheChange
                {
                    Data = i,
                    Key = $"keyid/{i["KeyID"]}",
                    Operation = "upsert"
                }).ToList();
            var client = _httpClientFactory.CreateAppNetworkClient();
            // Paging example: 1,200 entries are sent as items 0–499, 500–999 and 1000–1199; after
            // the third page skip is 1500, and the loop ends.
            int skip = 0;
            int take = 500;
            var proBatchEntryPath = new DataObjectPath("vista/jc/2/proj_bat_entries");
            var failedEntries = new List<CacheChange>();
            while (insertedEntries.Count > skip)
            {
                // The page is a lazy query over a list that is not modified, so the upsert and
                // AddRange both see the same 500 items.
                var entries = insertedEntries.Skip(skip).Take(take);
                // The upsert is awaited synchronously, because this override returns a plain
                // dictionary instead of a task.
                var upsertResult = UpsertToDataCache(client, proBatchEntryPath, entries, OperationOrigin.InternalPlatform).GetAwaiter().GetResult();
                // A failed page is logged, and its entries go back with the action's cache changes.
                if (!upsertResult.IsSuccessStatusCode)
                {
                    // A response without a body still gets a readable placeholder in the log.
                    var content = upsertResult.Content == null ? "(no content returned)" : upsertResult.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    var errorMessage = $"A critical error was encountered when writing objects to AppNetwork. Status code: {upsertResult.StatusCode}, content: {content}";
                    Logger.Error(errorMessage);
                    failedEntries.AddRange(entries);
                }
                skip += take;
            }

            // The batch itself is always returned as an insert, whatever happened to the entry
            // pages.
            var cacheChanges = new Dictionary<string, List<CacheChange>>()
            {
                {
                    _CacheChangesPath, new List<CacheChange>
                    {
                        new CacheChange
                        {
                            Data = JObject.FromObject(batch),
                            Key = $"keyid/{batch.KeyId}",
                            Operation = "insert"
                        }
                    }
                }
            };
            // The entries path is added only when some page failed, so entries that were already
            // written are not sent twice.
            if (failedEntries.Any())
            {
                cacheChanges.Add("jc/2/data/proj_bat_entries", failedEntries);
            }
            return cacheChanges;
        }
    }
}
