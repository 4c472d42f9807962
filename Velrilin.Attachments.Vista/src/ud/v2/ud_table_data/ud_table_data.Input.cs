/*
 * Refresh-cache input for user-defined table data. The JSON keys __TableName and
 * __EnableRefreshCacheDeleteDetection bind to its two properties. Validate returns a success flag,
 * a message and the failing field name, and it fails whenever TableName is blank or whitespace.
 */
using System.Data;
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.shared.refresh_cache;

namespace Velrilin.Attachments.Vista.ud.v2.ud_table_data
{
    public class Input : IRefreshCacheInput
    {
        [JsonProperty("__TableName")]
        public string TableName { get; set; }

        [JsonProperty("__EnableRefreshCacheDeleteDetection")]
        public bool EnableRefreshDeletedRecords { get; set; }

        public (bool, string, string) Validate(IDbConnection connection = null)
        {
            if (string.IsNullOrWhiteSpace(TableName))
            {
                return (false, "__TableName is required.", "__TableName");
            }
            return (true, "Success", string.Empty);
        }
    }
}
