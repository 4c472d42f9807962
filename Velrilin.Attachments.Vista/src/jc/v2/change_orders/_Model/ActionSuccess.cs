/*
 * Holds a single success flag, serialized under the JSON name "success".
 */
namespace Velrilin.Attachments.Vista.jc.v2.change_orders._Model {
    public class ActionSuccess {
        [Newtonsoft.Json.JsonPropertyAttribute("success")]
        public bool Success { get; set; }
    }
}
