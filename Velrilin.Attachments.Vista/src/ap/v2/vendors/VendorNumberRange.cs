/*
 * JSON model of a vendor number range, with a default and optional low and high bounds; properties
 * left null are omitted when serialized.
 */
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.ap.v2.vendors
{
    public class VendorNumberRange
    {
        [JsonProperty("default", NullValueHandling = NullValueHandling.Ignore)]
        public string Default { get; set; }
        [JsonProperty("range_high", NullValueHandling = NullValueHandling.Ignore)]
        public int? RangeHigh { get; set; }
        [JsonProperty("range_low", NullValueHandling = NullValueHandling.Ignore)]
        public int? RangeLow { get; set; }
    }

}
