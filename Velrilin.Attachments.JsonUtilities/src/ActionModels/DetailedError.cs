/*
 * Describes one error entry: text, plus a source list and details map that start empty so callers
 * can add to them without null checks.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Velrilin.Attachments.JsonUtilities.ActionModels
{
    public class DetailedError
    {
        public DetailedError()
        {
            Source = new List<string>();
            Details = new Dictionary<string, object>();
        }

        [JsonProperty("text")]
        public string Text { get; set; }
        [JsonProperty("source")]
        public List<string> Source { get; set; }
        [JsonProperty("details")]
        public Dictionary<string, object> Details { get; set; }
    }
}
