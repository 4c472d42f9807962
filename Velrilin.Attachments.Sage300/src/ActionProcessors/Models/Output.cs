using System.Collections.Generic;
using Newtonsoft.Json;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Sage300.ActionProcessors.Models
{
    /// <summary>
    /// Base of the refresh-cache outputs: the errors met, serialized as "errors".
    /// </summary>
    public class Output
    {
        [JsonProperty("errors")]
        public List<ActionError> Errors { get; set; } = new List<ActionError>();
    }

    /// <summary>
    /// Counts of a cache refresh: records added, changed and removed in the cache, and unchanged.
    /// </summary>
    public class SuccessOutput : Output
    {
        [JsonProperty("added")]
        public int added { get; set; }

        [JsonProperty("changed")]
        public int changed { get; set; }

        [JsonProperty("removed")]
        public int removed { get; set; }

        [JsonProperty("unchanged")]
        public int unchanged { get; set; }
    }
}
