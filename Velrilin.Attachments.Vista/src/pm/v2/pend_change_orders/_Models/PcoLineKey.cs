/*
 * Key types for pending change orders and their lines. PcoKey holds the four natural-key fields
 * plus a numeric KeyID, and PcoLineKey adds the item. Subclasses add add-on, estimate and markup
 * fields. ActionSuccess is a flag serialised as "success".
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Models
{
    public class PcoLineAddOnNaturalKey : PcoLineKey
    {
        public int AddOn { get; set; }
    }

    public class PcoLineEstimateKey : PcoLineKey
    {
        /// <summary>
        /// Left out when an estimate key is serialised, unlike the markup key's PhaseGroup.
        /// </summary>
        [JsonIgnore]
        public int PhaseGroup { get; set; }

        public string Phase { get; set; }

        public int CostType { get; set; }
    }

    public class PcoLineMarkupNaturalKey : PcoLineKey
    {
        public int PhaseGroup { get; set; }

        public int CostType { get; set; }
    }

    public class PcoLineKey : PcoKey
    {
        public PcoLineKey() {}

        /// <summary>
        /// The base constructor reads the four header fields before the item is read here.
        /// </summary>
        public PcoLineKey(JToken jObject) : base(jObject)
        {
            PCOItem = jObject["PCOItem"].Value<string>();
        }

        public string PCOItem { get; set; }
    }

    public class PcoKey
    {
        public PcoKey() {}

        public PcoKey(JToken jObject)
        {
            PMCo = jObject["PMCo"].Value<int>();
            Project = jObject["Project"].Value<string>();
            PCOType = jObject["PCOType"].Value<string>();
            PCO = jObject["PCO"].Value<string>();
            // KeyID is optional: when the property is absent, the null-conditional yields null and
            // KeyID becomes 0.
            KeyID = jObject["KeyID"]?.Value<long>() ?? 0;
        }

        public long KeyID { get; set; }

        public int PMCo { get; set; }

        public string Project { get; set; }

        public string PCOType { get; set; }

        public string PCO { get; set; }
    }

    public class ActionSuccess
    {
        [JsonProperty("success")]
        public bool Success { get; set; }
    }
}
