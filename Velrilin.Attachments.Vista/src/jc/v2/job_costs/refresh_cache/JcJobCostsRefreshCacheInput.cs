using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using System;
using System.Data;

namespace Velrilin.Attachments.Vista.jc.v2.job_costs.refresh_cache
{
    /// <summary>
    /// Request body for refreshing the job costs cache. JCCo and Job narrow both the rows read and
    /// the KeyIDs fetched for delete detection.
    /// </summary>
    public class JcJobCostsRefreshCacheInput : IRefreshCacheInput
    {
        /// <summary>
        /// If not specified, the system's default companies shall be used.
        /// </summary>
        [JsonProperty("JCCo")]
        public Int32? JCCo { get; set; }

        /// <summary>
        /// A null or empty value means all jobs of the selected companies. When set, it is compared
        /// ignoring leading spaces.
        /// </summary>
        [JsonProperty("Job")]
        public string Job { get; set; }

        /// <summary>
        /// Flag indicating if this request is to remove from the cache those records deleted since the last cache refresh.
        /// </summary>
        [JsonProperty("__EnableRefreshCacheDeleteDetection")]
        public bool EnableRefreshCacheDelete { get; set; }

        /// <summary>
        /// An alias that reads and writes the same flag, so setting either property changes both.
        /// </summary>
        public bool EnableRefreshDeletedRecords { get => this.EnableRefreshCacheDelete; set => this.EnableRefreshCacheDelete = value; }

        /// <summary>
        /// Validate the current instance.
        /// </summary>
        /// <remarks>
        /// Note that validation involving the backend (db) shall be done in the RefreshCacheHandler class.
        /// </remarks>
        public (bool, string, string) Validate(IDbConnection connection = null)
        {
            // Always valid; a JCCo outside the default companies is only rejected later, while
            // objects are being read.
            return (true, string.Empty, string.Empty);
        }
    }
}
