/*
 * JSON model for a bill-of-materials key: GetBillOfMatsKeyId uses a nonzero KeyID directly, and a
 * KeyID of 0 sends the whole key to the data reader's lookup.
 */
using System.Web;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista._in.v2.bill_of_mats._Models
{
    public class BillOfMatsKey
    {
        [JsonProperty("KeyID", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(JsonConverters.ForceIntToString))]
        public long KeyID { get; set; } = 0;
        [JsonProperty("INCo")]
        public int INCo { get; set; }
        [JsonProperty("LocGroup")]
        public int LocGroup { get; set; }
        [JsonProperty("FinMatl")]
        public string FinMatl { get; set; }
        [JsonProperty("CompMatl")]
        public string CompMatl { get; set; }
    }
}
