/*
 * Input model for the change order refresh, read from JSON. It carries JCCo, Job and ACO filters
 * and a delete-detection flag, and its validation always succeeds.
 */
using System.Data;
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.shared.refresh_cache;

namespace Velrilin.Attachments.Vista.jc.v2.change_orders.refresh_cache
{
    public class JcChangeOrdersRefreshCacheInput : IRefreshCacheInput
    {
        /// <summary>
        /// -1 and empty strings are the defaults when the JSON omits these fields.
        /// </summary>
        [JsonProperty("JCCo")]
        public int JCCo { get; set; } = -1;

        [JsonProperty("Job")]
        public string Job { get; set; } = string.Empty;

        [JsonProperty("ACO")]
        public string ACO { get; set; } = string.Empty;

        [JsonProperty("__EnableRefreshCacheDeleteDetection")]
        public bool EnableRefreshCacheDelete { get; set; }

        /// <summary>
        /// Alias for EnableRefreshCacheDelete; both read and write the same value.
        /// </summary>
        public bool EnableRefreshDeletedRecords
        {
            get => EnableRefreshCacheDelete;
            set => EnableRefreshCacheDelete = value;
        }

        public (bool, string, string) Validate(IDbConnection? connection = null) => (true, string.Empty, string.Empty);
    }
}
