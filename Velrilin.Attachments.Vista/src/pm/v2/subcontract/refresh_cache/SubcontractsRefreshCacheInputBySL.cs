/*
 * Typed filter for the bySL refresh mode, bound from the properties of the __filter object,
 * including the delete-detection flag. The reader uses SLCo and SL to select one subcontract. The
 * explorer lookup skips SLCo when it is 0 and SL when it is null.
 */
using Newtonsoft.Json;
using System.Data;

namespace Velrilin.Attachments.Vista.pm.v2.subcontract.refresh_cache
{
    public class SubcontractsRefreshCacheInputBySL : Velrilin.Attachments.Vista.shared.refresh_cache.IRefreshCacheInput
    {
        [JsonProperty(PropertyName = "__mode")]
        public string Mode { get; set; }

        [JsonProperty(PropertyName = "SLCo")]
        public int? SLCo { get; set; }

        [JsonProperty(PropertyName = "SL")]
        public string SL { get; set; }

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
