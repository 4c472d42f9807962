/*
 * Turns a saved pending change order into cache-change entries for an action response.
 * GetCacheChanges reads the order back by its four-part natural key and records it under the
 * pending change order data path, keyed by its KeyID. It then adds job-phase entries for each
 * distinct phase named in the estimate details of the order's line items. Those job-phase entries
 * come from JobPhaseUtil and are merged into the same dictionary, grouped by data path. Each data
 * path in the result maps to a list of changes.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.jc;
using Velrilin.Attachments.Vista.jc.v2.job_phases;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Models;
using Velrilin.Attachments.Vista.pm.v2.project_phases;
using System.Collections.Generic;
using System.Linq;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Utils
{
    public class SuccessResponseBuilder
    {
        /// <summary>
        /// Reads the order back from the database; it is either injected or built from the config
        /// and logger by the two-argument constructor.
        /// </summary>
        private readonly DataReader _pendingChangeOrdersDataReader;
        private readonly ILogger _logger;
        private readonly ViewpointSystemConfig _systemConfig;

        public SuccessResponseBuilder(ViewpointSystemConfig systemConfig, ILogger logger, DataReader pendingChangeOrdersDataReader)
        {
            _systemConfig = systemConfig;
            _logger = logger;
            _pendingChangeOrdersDataReader = pendingChangeOrdersDataReader;
        }

        public SuccessResponseBuilder(ViewpointSystemConfig systemConfig, ILogger logger)
        {
            _systemConfig = systemConfig;
            _logger = logger;
            _pendingChangeOrdersDataReader = new DataReader(_systemConfig, logger);
        }

        /// <summary>
        /// Side effect: the stored record's KeyID is written back into response, so the caller's
        /// key object changes. When no record is found, a warning is logged and an empty dictionary
        /// is returned.
        /// </summary>
        public Dictionary<string, List<CacheChange>> GetCacheChanges(PcoKey response, string operation)
        {
            var entryObject = _pendingChangeOrdersDataReader.GetPendingChangeOrderByNaturalKey(response.PMCo, response.Project, response.PCOType, response.PCO);
            var cacheChanges = new Dictionary<string, List<CacheChange>>(); 
            
            if (entryObject == null)
            {
                _logger.Warn($"Could not find pending change orders entry record: PMCo [{response.PMCo}] Project [{response.Project}] PCOType [{response.PCOType}] PCO [{response.PCO}]");
            }
            else if (entryObject != null)
            {
                // KeyID must be readable as a long. It also forms the cache key: for example,
                // KeyID 512 gives "keyid/512".
                response.KeyID = entryObject["KeyID"].Value<long>();
                cacheChanges.Add(
                    "pm/2/data/pend_change_orders",
                    new List<CacheChange>(1)
                    {
                        new CacheChange
                        {
                            Data = entryObject,
                            Key = $"keyid/{response.KeyID}",
                            Operation = operation,
                        }
                    });
            }

            // This is called even when entryObject is null. The null-conditional read below then
            // yields no phases, so nothing is added.
            AddJobPhaseAndOriginalEstimate(entryObject, cacheChanges);

            return cacheChanges;
        }

        private void AddJobPhaseAndOriginalEstimate(JObject entryObject, Dictionary<string, List<CacheChange>> cacheChanges)
        {
            // Phases come from EstimatePurchaseDetails nested in each element of LineItems; a line
            // item without that property is skipped.
            var lineItem = entryObject?["LineItems"];

            List<ProjectPhaseKey> phases = new List<ProjectPhaseKey>();

            if (lineItem != null)
            {
                foreach (JToken item in lineItem)
                {
                    var estimationPurchaseDetails = item["EstimatePurchaseDetails"];

                    if (estimationPurchaseDetails != null)
                    {
                        foreach (var estimationItem in estimationPurchaseDetails)
                        {
                            // PMCo and Project come from the order itself, while Phase and
                            // PhaseGroup come from each estimate detail, so the same phase on
                            // several details produces duplicate keys here.
                            phases.Add(new ProjectPhaseKey
                            {
                                PMCo = entryObject["PMCo"].Value<int>(),
                                Project = entryObject["Project"].Value<string>(),
                                Phase = estimationItem["Phase"].Value<string>(),
                                PhaseGroup = estimationItem["PhaseGroup"].Value<int>(),
                            });                             
                        }
                    }
                }
            }
            
            // Keeps the first key of each identical four-field combination. For example, two
            // details that both have Phase "01" and PhaseGroup 1 lead to one job-phase lookup
            // instead of two.
            var distinctPhases = phases.GroupBy(p => new { p.PMCo, p.Project, p.Phase, p.PhaseGroup }).Select(p => p.First()).ToList();

            //Include each unique phase group as a Job Phase KeyID
            foreach (var item in distinctPhases)
            {
                var projectPhaseKey = new ProjectPhaseKey
                {
                    PMCo = item.PMCo,
                    Project = item.Project,
                    Phase = item.Phase,
                    PhaseGroup = item.PhaseGroup,
                };

                // Converts the key to the job-phase form JobPhaseUtil takes and fetches that
                // phase's cache changes; a null result adds nothing.
                var jobPhaseKey = projectPhaseKey.ToJobPhaseKey();
                var jobPhaseCacheChanges = JobPhaseUtil.GetJobPhaseCacheChanges(this._systemConfig, this._logger, jobPhaseKey);

                if (jobPhaseCacheChanges != null)
                {
                    foreach (var key in jobPhaseCacheChanges)
                    {
                        // Several phases can return entries under the same data path, so an
                        // existing list is extended rather than replaced; a plain Add would throw
                        // on the duplicate key.
                        if (cacheChanges.ContainsKey(key.Key))
                        {
                            cacheChanges[key.Key].AddRange(key.Value);
                        }
                        else
                        {
                            cacheChanges.Add(key.Key, key.Value);
                        }
                    }
                }
            }
        }    
    }
}
