/*
 * JSON key for one location: a nonzero KeyID, or else INCo plus Loc.
 */
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista._in.v2.locations._Models
{
    public class LocationsKey
    {
        [JsonProperty("KeyID")]
        public long KeyID { get; set; }
        [JsonProperty("INCo")]
        public int INCo { get; set; }
        [JsonProperty("Loc")]
        public string Loc { get; set; }
    }
}
