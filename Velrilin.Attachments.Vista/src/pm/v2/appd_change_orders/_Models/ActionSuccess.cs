/*
 * Reports whether an action succeeded, written to JSON as a lowercase "success" field.
 */
using Newtonsoft.Json;
namespace Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Models
{
    public class ActionSuccess
    {
        [JsonProperty("success")]
        public bool Success { get; set; }
    }
}
