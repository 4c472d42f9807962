/*
 * Result body for a changed vendor address, serialized as "success".
 */
namespace Velrilin.Attachments.Vista.ap.v2.vendors.change_address
{
    using Newtonsoft.Json;

    public class VendorChangeAddressActionSuccess
    {
        [JsonProperty("success")]
        public bool Success { get; set; }
    }
}
