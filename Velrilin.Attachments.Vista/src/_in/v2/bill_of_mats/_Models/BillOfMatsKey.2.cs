/*
 * Natural key of a bill-of-materials header, deserialized from an action's "__key" object, plus
 * its KeyID.
 */
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista._in.v2.bill_of_mats._Models
{
    public class BillOfMatsKey
    {
        [JsonProperty("INCo")]
        public int INCo { get; set; }

        [JsonProperty("LocGroup")]
        public int LocGroup { get; set; }

        /// <summary>
        /// Nullable, because GetBillOfMatKeyID drops the MatlGroup filter when this is null.
        /// </summary>
        [JsonProperty("MatlGroup")]
        public int? MatlGroup { get; set; }

        [JsonProperty("FinMatl")]
        public string FinMatl { get; set; }
        [JsonProperty("KeyID")]
        public long KeyID { get; set; }

    }
}
