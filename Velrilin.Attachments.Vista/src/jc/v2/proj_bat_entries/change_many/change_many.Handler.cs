/*
 * Applies a list of projection batch entry changes for one company, batch, job and month as a
 * single queued action. It reads the company's phase group and that group's cost type rows, and
 * reorders the entries by cost type. Each entry then runs as its own action through the
 * single-entry change handler. Cache changes from entries that succeed are collected and sent to
 * AppNetwork in chunks, and chunks that fail go back with the outcome. The result lists per-entry
 * successes and errors, and the action fails as a whole only when no entry succeeded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v1;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.jc.v2.proj_bat_entries.change;
using Velrilin.Core.InterfaceSystem;
using PriviNia.Core;
using PriviNia.Core.Extensions;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.jc.v2.proj_bat_entries.change_many
{
    public class Handler : BatchEntryActionHandlerBase
    {
        private readonly IHttpClientFactory _httpClientFactory;

        public Handler(ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext,
            IHttpClientFactory httpClientFactory) : base(systemConfig, logger, organizationContext, "JCPB", "jc/2/data/proj_bat_entries", "JCProjection")
        {
            // A missing factory fails at construction rather than when cache changes are first
            // sent.
            _httpClientFactory = httpClientFactory ?? throw new ArgumentNullException(nameof(httpClientFactory));
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                var action = JObject.Parse(actionInstance.InputJson);
                var co = action?.Value<int?>("Co");
                var batchId = action?.Value<int?>("BatchId");
                var job = action?.Value<string>("Job");
                // The month goes into every per-entry input as text with a 24-hour time part.
                var mth = action?.Value<DateTime>("Mth").ToString("yyyy-MM-dd HH:mm:ss");
                var successes = new List<ChangeManySuccess>();
                var errors = new List<ChangeManyError>();

                // In order for the linking operations to work properly, we have to sort by celltype
                // in the order that the cost type is displayed in Viewpoint
                var company = GetCompanyGroupConfiguration(co);
                var linkCostTypeLinks = GetCostTypeLinks(company.PhaseGroup).ToList();
                var sortedChangeEntries = SortProjectionEntriesInLinkCostTypeOrder((JArray)action?["ChangeEntries"], linkCostTypeLinks);
                // One single-entry handler instance serves every entry in the loop.
                var jcProjChangeHandler = new proj_bat_entries.change.Handler(SystemConfig, Logger, OrganizationContext);

                var cacheChangesByPath = new List<CacheChange>();
                foreach (var changeEntries in sortedChangeEntries)
                {
                    // Each entry is built from the shared header fields plus the entry's own
                    // properties, so an entry that repeats a header name such as Job makes
                    // JObject.Add throw, and the outer catch fails the whole action.
                    var individualJson = JObject.FromObject(new
                    {
                        Co = co,
                        BatchId = batchId,
                        Job = job,
                        Mth = mth
                    });
                    var itemProperties = changeEntries
                        .Where(x => x is JProperty).Cast<JProperty>();
                    foreach (var itemProperty in itemProperties)
                    {
                        individualJson.Add(itemProperty);
                    }

                    var costType = individualJson["CostType"].Value<int>();
                    var phase = individualJson["Phase"].Value<string>();
                    var response = await jcProjChangeHandler.HandleQueuedActionAsync(new ActionInstance()
                    {
                        InputJson = individualJson.ToString()
                    }, cancellationToken);
                    if (response.Type == QueuedActionHandlerOutcomeType.Successful)
                    {
                        // Only the first list in the single-entry handler's cache change
                        // dictionary is collected.
                        var change = ((Dictionary<string, List<CacheChange>>)response.CacheChanges).First();
                        cacheChangesByPath.AddRange(change.Value);
                        successes.Add(new ChangeManySuccess
                        {
                            CostType = costType,
                            Phase = phase
                        });
                    }
                    else
                    {
                        // A failed entry is recorded and the loop goes on, so later entries are
                        // still applied.
                        var reason = (ActionErrorResponseV1) response.Data;
                        errors.Add(new ChangeManyError
                        {
                            ActionError = reason,
                            Phase = phase,
                            CostType = costType
                        });
                    }
                }

                var failedCacheChanges = new List<CacheChange>();
                // AppNetwork is only contacted when at least one entry produced cache changes.
                if (cacheChangesByPath.Any())
                {
                    failedCacheChanges = await SendCacheChangesToAppNetworkAsync(cacheChangesByPath);
                }

                // Failed cache changes are keyed by the configured endpoint, or left null when
                // every chunk was accepted. An empty ChangeEntries array has no successes, so it
                // ends in ActionFailed with an empty error list.
                return successes.Any()
                    ? QueuedActionHandlerOutcome.Successful(new ChangeManyResult
                    {
                        Errors = errors,
                        Successes = successes
                    }, failedCacheChanges.Any() ? new Dictionary<string, List<CacheChange>> { { _BatchEntryConfig.CacheChangesEndpoint, failedCacheChanges } } : null)
                    : ActionFailed(errors.SelectMany(x => x.ActionError?.Errors).ToList(), "Unexpected Error");
            }
            catch (Exception ex)
            {
                // Any exception, including unparsable input JSON, is logged and returned as a
                // failure carrying its message.
                Logger.Error(ex.Message, ex);
                return ActionFailed(ex.Message, "", "Unexpected Error");
            }
        }

        /// <summary>
        /// Sends changes in chunks of 500; for 1,234 changes, processed takes the values 0, 500 and
        /// 1,000, so three requests cover items 0–499, 500–999 and 1,000–1,233.
        /// </summary>
        private async Task<List<CacheChange>> SendCacheChangesToAppNetworkAsync(List<CacheChange> cacheChanges)
        {
            var failedChanges = new List<CacheChange>();
            var appNetworkClient = _httpClientFactory.CreateAppNetworkClient();
            var processed = 0;
            var batchSize = 500;
            var pointer = new DataObjectPath("vista/jc/2/proj_bat_entries");
            while (cacheChanges.Count > processed)
            {
                // Skip and Take are deferred, and processed is only advanced after AddRange, so a
                // failed chunk is re-read as the same items.
                var requestItems = cacheChanges.Skip(processed).Take(batchSize);
                var response = await UpsertToDataCache(appNetworkClient, pointer, requestItems, OperationOrigin.InternalPlatform);
                // A failed chunk is logged, and its changes go back with the action's cache
                // changes. Later chunks are still sent.
                if (!response.IsSuccessStatusCode)
                {
                    var content = response.Content == null ? "(no content returned)" : await response.Content.ReadAsStringAsync();
                    var message =
                        $"A critical error was encountered when writing objects to AppNetwork. Status code: {response.StatusCode}, content: {content}";
                    Logger.Error(message);
                    failedChanges.AddRange(requestItems);
                }

                processed += batchSize;
            }
            return failedChanges;
        }

        private IEnumerable<JToken> SortProjectionEntriesInLinkCostTypeOrder(JArray changeEntries, IEnumerable<CostTypeLink> costTypeLinks)
        {
            // When no cost type has a link progress value, entries keep their input order.
            if (!costTypeLinks.Any(x => x.LinkProgress.HasValue))
            {
                return changeEntries;
            }

            var orderedCostTypes = costTypeLinks
                .Where(x => x.LinkProgress.HasValue)
                .Select(x => x.CostType).ToList();
            // IndexOf gives -1 for cost types not in the list, so those entries come first, and
            // OrderBy keeps input order among ties. With orderedCostTypes [3, 1, 2], entries with
            // cost types 1, 5 and 3 get keys 1, -1 and 0 and run as 5, 3, 1.
            return changeEntries.OrderBy(x => orderedCostTypes.IndexOf(x["CostType"].Value<int>()));
        }

        private IEnumerable<CostTypeLink> GetCostTypeLinks(int phaseGroup)
        {
            using (var connection = GetOpenConnection())
            {
                var param = new DynamicParameters();
                param.Add("@PhaseGroup", phaseGroup);
                // Dapper buffers query results by default, so the rows are read before the using
                // block disposes the connection.
                return connection.Query<CostTypeLink>("SELECT CostType, LinkProgress FROM JCCT WITH (NOLOCK) WHERE PhaseGroup = @PhaseGroup;",
                    param);
            }
        }
    }
}
