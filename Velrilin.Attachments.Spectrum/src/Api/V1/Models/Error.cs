/*
 * Holds one entry from a JSON error body: its text, untyped details and source list; Source stays
 * empty when the key is absent.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Velrilin.Attachments.Spectrum.Api.V1.Models
{
    public class Error
    {
        [JsonProperty("text")]
        public string Text { get; set; }

        [JsonProperty("details")]
        public object Details { get; set; }

        [JsonProperty("source")]
        public List<string> Source { get; set; } = new List<string>();
    }
}
