using System.Data;
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.shared.refresh_cache;

namespace Velrilin.Attachments.Vista.po.v2.purchase_orders.refresh_cache
{
    /// <summary>
    /// Refresh request for purchase orders. The defaults (-1 and empty strings) mean no filter on
    /// that field.
    /// </summary>
    public class RefreshCachePurchaseOrdersInput : IRefreshCacheInput
    {
        [JsonProperty("POCo")]
        public int POCo { get; set; } = -1;

        [JsonProperty("PO")]
        public string PO { get; set; } = string.Empty;

        [JsonProperty("Job")]
        public string Job { get; set; } = string.Empty;

        [JsonProperty("JCCo")]
        public int? JCCo { get; set; }

        /// <summary>
        /// Both properties share one backing value, so setting either one changes the other.
        /// </summary>
        [JsonProperty("__EnableRefreshCacheDeleteDetection")] //hidden field, never shown to user
        public bool EnableRefreshCacheDelete { get; set; } = false;
        public bool EnableRefreshDeletedRecords { get => EnableRefreshCacheDelete; set => EnableRefreshCacheDelete = value;  }

        #region Validation Implementation

        /// <summary>
        /// Implement validation logic that needs to be performed before an action instance is queued for processing.
        /// </summary>
        /// <returns>Validation tuple (true, string.empty) if the input is valid or (false, *error message*) if the input is not valid</returns>
        public (bool, string, string) Validate(IDbConnection connection = null)
        {
            // Every input is accepted. A POCo outside the default companies is rejected later, in
            // GetObjects.
            return (true, string.Empty, string.Empty);
        }

        #endregion
    }
}
