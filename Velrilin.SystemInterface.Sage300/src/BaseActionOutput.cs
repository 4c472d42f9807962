/*
 * BaseActionOutput is the shared base for action results: it carries a free-text message and a
 * status that is serialized to and from JSON as the enum member's name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Velrilin.SystemInterface.Sage300
{
    /// <summary>
    /// Abstract with a protected constructor, so only subclasses can be instantiated.
    /// </summary>
    public abstract class BaseActionOutput
    {
        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("status")]
        [JsonConverter(typeof(StringEnumConverter))]
        public ActionOutputStatus Status { get; set; }

        protected BaseActionOutput()
        { }
    }
}
