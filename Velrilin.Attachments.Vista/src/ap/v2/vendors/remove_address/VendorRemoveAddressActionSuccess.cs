/*
 * Result body for a removed vendor address, serialized as "success".
 */
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.ap.v2.vendors.remove_address
{
    public class VendorRemoveAddressActionSuccess
    {
        [JsonProperty("success")]
        public bool Success { get; set; }
    }
}
