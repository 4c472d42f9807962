/*
 * Carries the job filter for a transaction cache refresh and a flag bound to the JSON field
 * __EnableRefreshCacheDeleteDetection, and checks that a job is given.
 */
using Newtonsoft.Json;
using Velrilin.Attachments.Sage300.ActionProcessors.Models;
using System.Data;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.jct_current_transaction.refresh_cache
{
    public class JctRefreshCacheInput : IRefreshCacheInput
    {
        public string Job { get; set; }

        [JsonProperty("__EnableRefreshCacheDeleteDetection")]
        public bool EnableRefreshDeletedRecords { get; set; }

        /// <summary>
        /// Returns whether the input is valid, the error message and the name of the failing
        /// property. Both strings are null on success.
        /// </summary>
        public (bool, string, string) Validate(IDbConnection connection)
        {
            // A null or empty Job is rejected.
            if (string.IsNullOrEmpty(Job))
                return (false, "No job filter provided in the service configuration. No records will be written.", nameof(Job));

            return (true, null, null);
        }
    }
}
