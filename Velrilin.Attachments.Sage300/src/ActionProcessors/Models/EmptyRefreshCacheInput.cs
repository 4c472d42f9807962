/*
 * Refresh-cache input with no filter fields; only the delete-detection switch comes from JSON.
 */
using Newtonsoft.Json;
using System.Data;

namespace Velrilin.Attachments.Sage300.ActionProcessors.Models
{
    public class EmptyRefreshCacheInput : IRefreshCacheInput
    {
        [JsonProperty("__EnableRefreshCacheDeleteDetection")]
        public bool EnableRefreshDeletedRecords { get; set; }

        /// <summary>
        /// Reports every input as valid, with null message and source, ignoring the connection.
        /// </summary>
        public (bool, string, string) Validate(IDbConnection connection = null)
        {
            return ( true, null, null);
        }
    }
}
