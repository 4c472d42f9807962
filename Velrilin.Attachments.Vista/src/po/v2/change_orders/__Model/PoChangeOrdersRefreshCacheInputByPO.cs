/*
 * Filter model for a by-PO change order refresh. POCo defaults to -1 when the JSON omits it, which
 * the reader treats as every default company. Validate always accepts, returning true and two
 * empty strings.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Velrilin.Core;
using Velrilin.Core.Client;
using System.Data;

namespace Velrilin.Attachments.Vista.po.v2.change_orders.__Model
{
    public class PoChangeOrdersRefreshCacheInputByPO : IRefreshCacheInput
    {
        [JsonProperty("__mode")]
        public string Mode { get; set; }
        [JsonProperty("POCo")]
        public int POCo { get; set; } = -1;
        [JsonProperty("PO")]
        public string PO { get; set; }
        [JsonProperty("__EnableRefreshCacheDeleteDetection")]
        public bool EnableRefreshDeletedRecords { get; set; }
        public (bool, string, string) Validate(IDbConnection connection = null)
        {
            return (true, "", "");
        }
    }
}
