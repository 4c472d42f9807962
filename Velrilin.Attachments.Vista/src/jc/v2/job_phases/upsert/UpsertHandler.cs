/*
 * Runs a queued job phase upsert: the input JSON is turned into XML, passed to a SQL script in one
 * transaction, and the returned rows are grouped into a SuccessOutput. After commit, each touched
 * phase is read back, JobPhaseUtil turns it into cache changes for the job phase and original
 * estimate objects, and these go to the App Network data cache in batches of 100 with success and
 * failure counts logged. An empty result rolls back and fails the action; any exception is logged
 * and reported as a failed outcome.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using GnetLogger.Models;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared_schema;
using Velrilin.Core.InterfaceSystem;
using PriviNia.Core;
using PriviNia.Core.Extensions;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.jc.v2.job_phases.upsert
{
    public class UpsertHandler : ActionHandlerBase
    {
        private readonly IHttpClientFactory _httpClientFactory;

        public UpsertHandler(ActionProcessorConfig actionProcessorServiceConfig, ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext, IHttpClientFactory httpClientFactory) : base(systemConfig, logger,
            organizationContext)
        {
            _httpClientFactory = httpClientFactory;
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(
            ActionInstance actionInstance,
            CancellationToken cancellationToken)
        {
            try
            {
                // The third argument makes Newtonsoft write json:Array attributes, so a phase or
                // cost type list with a single entry still reads as an array in the XML;
                // everything sits under one root element.
                var inputXml = JsonConvert.DeserializeXNode(actionInstance.InputJson, "root", true);

                using (var conn = GetOpenConnection())
                {
                    using (var trans = conn.BeginTransaction())
                    {
                        var p = new DynamicParameters();
                        p.Add("@inputXml", value: inputXml.ToString(), dbType: DbType.Xml, direction: ParameterDirection.Input);

                        // ToList reads every row while the transaction is still open, before any
                        // grouping or commit.
                        var results = conn.Query<SqlResult>(SqlScripts.Job_phases_upsert, p, trans).ToList();
                        if (results.Any())
                        {
                            var firstResult = results.First();

                            // Rows are grouped by company, job, phase group and phase, so a phase
                            // with three cost types yields three rows but one group; the first row
                            // of each group supplies the phase key ID and marker.
                            var groupedResults = results.GroupBy(a => new
                            {
                                a.JCCo,
                                a.Job,
                                a.PhaseGroup,
                                a.Phase
                            }).ToList();

                            // Company and job come from the first row only, so the output carries
                            // one job even if rows differ.
                            var successOutput = new SuccessOutput()
                            {
                                JCCo = results.First().JCCo,
                                Job = results.First().Job,
                                Phases = new List<SuccessOutput.PhasePoco>()
                            };

                            foreach (var phaseGroup in groupedResults)
                            {
                                var phase = phaseGroup.ToList();

                                var phasePoco = new SuccessOutput.PhasePoco()
                                {
                                    Phase = phase.First().Phase,
                                    KeyID = phase.First().jcjp_KeyID,
                                    InsOrUpd = phase.First().jcjp_InsOrUpd
                                };
                                foreach (var poco in phase)
                                {
                                    // A row without a CostType stands for the phase alone and adds
                                    // nothing here; the list is created on the first cost type, so
                                    // it stays null when none exist.
                                    if (poco.CostType.HasValue)
                                    {
                                        if (phasePoco.CostTypes == null)
                                        {
                                            phasePoco.CostTypes = new List<SuccessOutput.PhasePoco.CostTypePoco>();
                                        }

                                        phasePoco.CostTypes.Add(new SuccessOutput.PhasePoco.CostTypePoco()
                                        {
                                            CostType = poco.CostType.GetValueOrDefault(),
                                            KeyID = poco.jcch_KeyID.GetValueOrDefault(),
                                            InsOrUpd = poco.jcch_InsOrUpd
                                        });
                                    }
                                }

                                successOutput.Phases.Add(phasePoco);
                            }

                            // Commit happens before the cache sync, so GetCacheChanges reads back
                            // committed rows, and a cache failure cannot undo the database change.
                            trans.Commit();

                            // Distinct is needed because a phase with several cost types repeats
                            // its jcjp_KeyID on each row.
                            await ProcessCacheChangesAsBatches(GetCacheChanges(results.Select(a => a.jcjp_KeyID).Distinct().ToList(),conn));

                            return QueuedActionHandlerOutcome.Successful(successOutput);
                        }
                        else
                        {
                            Logger.Error("Upsert returned no data.");

                            // Rolling back leaves the database unchanged when the script returns
                            // no rows.
                            trans.Rollback();

                            return GetFailedOutcome("Upsert returned no data.");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception from the script, grouping or cache sync ends here; before Commit,
                // disposing the uncommitted transaction rolls it back, but after Commit the data
                // stays written while the outcome reports failure.
                Logger.Error("Exception : " + e.Message, e);
                return GetFailedOutcome("Exception occured : " + e.Message);
            }
        }

        /// <summary>
        /// Sends each object's cache changes in groups of 100 and logs per-object totals. A key
        /// needs at least four slash-separated parts; parts 0, 1 and 3 form the path, so
        /// jc/2/data/job_phases becomes vista/jc/2/job_phases. A key failing the check is logged
        /// once per batch and skipped. A batch with a non-success status is logged with its body
        /// and counted neither as successful nor as failed.
        /// </summary>
        private async Task ProcessCacheChangesAsBatches(Dictionary<string, List<CacheChange>> cacheChanges)
        {
            var counter = 0;
            foreach (var objectSync in cacheChanges)
            {
                var successful = 0;
                var failed = 0;
                var cacheChangeGroups = objectSync.Value.Batch(100);
                foreach (var cacheChangeGroup in cacheChangeGroups)
                {
                    var urlParts = objectSync.Key.Split('/');
                    if (urlParts.Length < 4)
                    {
                        Logger.Error("Data object URL could not be created: URL must follow Pointer format.");
                        continue;
                    }

                    var dataObjectPath = new DataObjectPath($"vista/{urlParts[0]}/{urlParts[1]}/{urlParts[3]}");
                    counter++;

                    var response = UpsertToDataCache(_httpClientFactory.CreateAppNetworkClient(), dataObjectPath,
                        cacheChangeGroup, OperationOrigin.InternalPlatform);
                    
                    if (response.Result.IsSuccessStatusCode)
                    {
                        var (success, failure) = await GetSuccessAndFailuredRecords(response.Result);
                        successful += success;
                        failed += failure;
                    }
                    else
                    {
                        var content = response.Result.Content == null ? "(no content returned)" : await response.Result.Content.ReadAsStringAsync();

                        var message =
                            $"A critical error was encountered when writing objects to AppNetwork. Status code: {response.Result.StatusCode}, content: {content}";
                        Logger.Error(message);
                    }
                }

                Logger.Info($"App Network sync summary for {objectSync.Key}:\"\n" +
                            $"Updates: {successful} successful, {failed} failed\n");
            }
        }

        /// <summary>
        /// Reads the cache's reply as one result per record and tallies them; a failed entry is
        /// logged with its keys as compact JSON, or null when the keys token is absent.
        /// </summary>
        private async Task<(int successful, int failed)> GetSuccessAndFailuredRecords(HttpResponseMessage response)
        {
            var responseContent = await response.Content.ReadAsStringAsync();
            // JArray.Parse throws if the body is not a JSON array, and that exception propagates
            // up to the handler's catch.
            var upsertResults = JArray.Parse(responseContent);

            int successfulCount = 0, failedCount = 0;
            foreach (var upsertResult in upsertResults)
            {
                var index = upsertResults.IndexOf(upsertResult);
                // Only the status "Failed" (in any case) counts as a failure; any other status
                // counts as success, as does a missing "status" field.
                if (upsertResult["status"]?.ToString()
                    .Equals("Failed", StringComparison.OrdinalIgnoreCase) == true)
                {
                    Logger.Error(
                        $"Failed to update object ({upsertResult.SelectToken("keys")?.ToString(Formatting.None) ?? "null"}) to cache: {upsertResult["error"]}");
                    failedCount++;
                }
                else
                {
                    successfulCount++;
                }
            }

            return (successfulCount, failedCount);
        }

        /// <summary>
        /// Reads each phase key ID back from JCJP, asks JobPhaseUtil for that phase's cache
        /// changes, and merges only the job_phases and original_estimates lists into one dictionary
        /// keyed by object path; any other key returned is dropped.
        /// </summary>
        private Dictionary<string, List<CacheChange>> GetCacheChanges(List<long> phaseKeyIDs, SqlConnection conn)
        {
            var cacheChanges = new Dictionary<string, List<CacheChange>>();

            foreach (var phaseKeyID in phaseKeyIDs)
            {
                // QuerySingle throws unless exactly one row has this key ID; no transaction is
                // passed, so the read runs on the bare connection after the commit.
                var phase = conn.QuerySingle<JobPhaseKey>(
                    @"SELECT KeyID, JCCo, Job, PhaseGroup, Phase 
                      FROM JCJP WITH (NOLOCK) 
                      WHERE KeyID = @KeyID",
                    new
                    {
                        KeyID = phaseKeyID
                    });
                var individualCacheChanges = JobPhaseUtil.GetJobPhaseCacheChanges(SystemConfig, Logger, phase);

                if (individualCacheChanges.ContainsKey("jc/2/data/job_phases"))
                {
                    if (!cacheChanges.ContainsKey("jc/2/data/job_phases"))
                    {
                        // The first phase's list is stored as-is and later phases are appended to
                        // it with AddRange, so the list JobPhaseUtil returned for that phase is
                        // the one that grows.
                        cacheChanges.Add("jc/2/data/job_phases", individualCacheChanges["jc/2/data/job_phases"]);
                    }
                    else
                    {
                        cacheChanges["jc/2/data/job_phases"].AddRange(individualCacheChanges["jc/2/data/job_phases"]);
                    }
                }

                if (individualCacheChanges.ContainsKey("jc/2/data/original_estimates"))
                {
                    if (!cacheChanges.ContainsKey("jc/2/data/original_estimates"))
                    {
                        cacheChanges.Add("jc/2/data/original_estimates",
                            individualCacheChanges["jc/2/data/original_estimates"]);
                    }
                    else
                    {
                        cacheChanges["jc/2/data/original_estimates"]
                            .AddRange(individualCacheChanges["jc/2/data/original_estimates"]);
                    }
                }
            }

            return cacheChanges;
        }

        /// <summary>
        /// Wraps one message as the single error of a failed action outcome.
        /// </summary>
        private QueuedActionHandlerOutcome GetFailedOutcome(string message)
        {
            return QueuedActionHandlerOutcome.Failed(new ActionFailureOutput()
            {
                errors = new List<ActionFailureOutput.ErrorPoco>()
                {
                    new ActionFailureOutput.ErrorPoco()
                    {
                        text = message
                    }
                }
            });
        }
    }
}
