/*
 * Builds the cache upserts that follow a change to one job phase. The phase is re-read through the
 * job phase DataReader and filed under "jc/2/data/job_phases". Its original estimates are read
 * through the original estimates reader and filed under "jc/2/data/original_estimates". Each entry
 * is keyed "keyid/{KeyID}", so a phase with KeyID 1234 becomes "keyid/1234". A missing phase or a
 * phase with no estimates is logged and leaves its path out, so the result can be empty.
 */
using Dapper;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Core.SystemInterface;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Attachments.Vista.FormTooling;
using System.Collections.Generic;
using System.Linq;
using Velrilin.Attachments.Vista.jc.v2.original_estimates;
using Velrilin.Attachments.Vista.jc.v2.original_estimates.refresh_cache;

namespace Velrilin.Attachments.Vista.jc.v2.job_phases
{
    public static class JobPhaseUtil
    {
        public static Dictionary<string, List<CacheChange>> GetJobPhaseCacheChanges(ViewpointSystemConfig systemConfig, ILogger logger, JobPhaseKey jobPhaseKey)
        {
            // The reader is built without the optional dependencies, which is enough because only
            // GetJobPhaseForCompany is called.
            var jobPhaseDataReader = new DataReader(systemConfig, logger, new CacheWriterObjectConfig());
            // jobPhaseKey.JCCo must have a value. FirstOrDefault takes the first phase and
            // disposes the iterator, which also closes its connection.
            var jobPhase = jobPhaseDataReader.GetJobPhaseForCompany(jobPhaseKey.JCCo.Value, jobPhaseKey: jobPhaseKey).FirstOrDefault();

            var cacheChangeByKey = new Dictionary<string, List<CacheChange>>();

            // A phase that is not found is logged as a warning rather than thrown, and the
            // estimates are still read afterward.
            if(jobPhase == null)
            {
                logger.Warn("Could not find JobPhase record for JobPhaseKey: " + JsonConvert.SerializeObject(jobPhaseKey));
            }
            else
            {
                // The cache key uses the KeyID read from the database rather than the one given
                // in jobPhaseKey.
                cacheChangeByKey.Add("jc/2/data/job_phases", new List<CacheChange>
                    {
                        new CacheChange
                        {
                            Data = jobPhase,
                            Key = $"keyid/{jobPhase["KeyID"]}",
                            Operation = "upsert"
                        }
                    });
            }


            
            var originalEstimateReader = new Velrilin.Attachments.Vista.jc.v2.original_estimates.DataReader(systemConfig, logger, new CacheWriterObjectConfig());
            // The estimates are materialized with ToArray, so the reader is enumerated only once
            // even though it is read twice below.
            var originalEstimates = originalEstimateReader.GetOriginalEstimatesForJobPhase(jobPhaseKey).ToArray();

            if (originalEstimates.Any())
            {
                var cacheChanges = new List<CacheChange>();
                foreach (var originalEstimate in originalEstimates)
                {
                    cacheChanges.Add(new CacheChange
                    {
                        Key = $"keyid/{originalEstimate["KeyID"]}",
                        Operation = "upsert",
                        Data = originalEstimate
                    });
                }
                // All estimates of the phase go into a single list under their own cache path.
                cacheChangeByKey.Add("jc/2/data/original_estimates", cacheChanges);

            }
            else
            {
                logger.Info("No OriginalEstimates for JobPhaseKey: " + JsonConvert.SerializeObject(jobPhaseKey));
            }


            // The dictionary holds zero, one or two paths, depending on what was found.
            return cacheChangeByKey;
        }

    }
}
