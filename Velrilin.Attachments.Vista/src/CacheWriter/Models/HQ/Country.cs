/*
 * Json.NET model for a country together with its nested States and ReciprocalStates lists; the
 * name, notes and both lists are omitted when null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.HQ
{
    public class Country
    {
        /// <summary>
        /// The JSON key Country is bound to CountryCode because C# forbids a member named the same
        /// as its enclosing class.
        /// </summary>
        [JsonProperty("Country")]
        [MaxLength(2)]
        public string CountryCode { get; set; }

        [JsonProperty("CountryName", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(50)]
        public string CountryName { get; set; }

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        /// <summary>
        /// When the key is absent, the collection stays null rather than empty, so callers must
        /// check before enumerating.
        /// </summary>
        [JsonProperty("States", NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<State> States { get; set; }

        [JsonProperty("ReciprocalStates", NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<ReciprocalState> ReciprocalStates { get; set; }
    }
}
