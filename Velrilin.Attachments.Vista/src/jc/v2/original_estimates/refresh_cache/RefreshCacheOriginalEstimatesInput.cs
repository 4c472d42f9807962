/*
 * Parameters for an original-estimate cache refresh, read from JSON: a company, a job and a
 * delete-detection flag. JCCo defaults to -1 and Job to empty when they are not supplied. Validate
 * accepts every input.
 */
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using System.Data;

namespace Velrilin.Attachments.Vista.jc.v2.original_estimates.refresh_cache
{
    public class RefreshCacheOriginalEstimatesInput : IRefreshCacheInput
    {
        [JsonProperty("JCCo")]
        public int JCCo { get; set; } = -1;

        [JsonProperty("Job")]
        public string Job { get; set; } = string.Empty;

        [JsonProperty("__EnableRefreshCacheDeleteDetection")]
        public bool EnableRefreshCacheDelete { get; set; }

        /// <summary>
        /// A second name for the same flag as EnableRefreshCacheDelete; writing either one changes
        /// both.
        /// </summary>
        public bool EnableRefreshDeletedRecords
        {
            get => EnableRefreshCacheDelete;
            set => EnableRefreshCacheDelete = value;
        }

        public (bool, string, string) Validate(IDbConnection connection = null)
        {
            //Will validate in parameters
            return (true, string.Empty, string.Empty);
        }
    }
}
