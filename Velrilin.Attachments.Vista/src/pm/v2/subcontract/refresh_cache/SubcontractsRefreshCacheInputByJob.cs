/*
 * Typed filter for the byJob refresh mode, bound from the properties of the __filter object,
 * including the delete-detection flag. The reader filters SLHDPM on JCCo and Job. The explorer
 * lookup skips JCCo when it is null and Job when it is empty.
 */
using Newtonsoft.Json;
using System.Data;

namespace Velrilin.Attachments.Vista.pm.v2.subcontract.refresh_cache
{
    public class SubcontractsRefreshCacheInputByJob : Velrilin.Attachments.Vista.shared.refresh_cache.IRefreshCacheInput
    {
        [JsonProperty(PropertyName = "__mode")]
        public string Mode { get; set; }

        [JsonProperty(PropertyName = "JCCo")]
        public int? JCCo { get; set; }

        [JsonProperty(PropertyName = "Job")]
        public string Job { get; set; }

        #region RefreshCache Common Properties
        [JsonProperty(PropertyName = "__EnableRefreshCacheDeleteDetection")]
        public bool EnableRefreshDeletedRecords { get; set; }
        #endregion

        /// <summary>
        /// Always reports success with empty messages, whatever connection is passed.
        /// </summary>
        public (bool, string, string) Validate(IDbConnection connection = null)
        {
            return (true, string.Empty, string.Empty);
        }
    }
}
