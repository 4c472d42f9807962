/*
 * Carries the optional company and job filters for a job cost cache refresh, bound from JSON by
 * Newtonsoft property names, plus a delete-detection flag exposed under two property names.
 */
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using System;
using System.Data;

namespace Velrilin.Attachments.Vista.jc.v2.job_costs.refresh_cache
{
    public class JcJobCostsRefreshCacheInput : IRefreshCacheInput
    {
        [JsonProperty("JCCo")]
        public int? JCCo { get; set; }
        [JsonProperty("Job")]
        public String Job { get; set; }

        [JsonProperty("__EnableRefreshCacheDeleteDetection")]
        public bool EnableRefreshCacheDelete { get; set; }
        /// <summary>
        /// This is an alias, so both properties read and write EnableRefreshCacheDelete.
        /// </summary>
        public bool EnableRefreshDeletedRecords { get => EnableRefreshCacheDelete; set => EnableRefreshCacheDelete = value; }

        /// <summary>
        /// Always reports success with empty strings; the JCCo check against default companies
        /// happens in JobCostsDataReader.GetObjects instead.
        /// </summary>
        public (bool, string, string) Validate(IDbConnection connection = null)
        {
            return (true, String.Empty, String.Empty);
        }
    }
}
