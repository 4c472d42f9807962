/*
 * Holds a Vendor and Invoice pair as JSON-bound strings, with MaxLength annotations of 10 and 15
 * characters.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1._Models
{
    public class PostedInvoiceKeys
    {
        [JsonProperty("Vendor")]
        [MaxLength(10)]
        public string Vendor { get; set; }

        [JsonProperty("Invoice")]
        [MaxLength(15)]
        public string Invoice { get; set; }
    }
}
