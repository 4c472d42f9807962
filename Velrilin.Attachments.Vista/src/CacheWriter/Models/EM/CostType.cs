/*
 * A JSON-mapped record in which the members marked Ignore are left out of serialized output when
 * null. The other members follow the serializer's own settings.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using NullValueHandling = Newtonsoft.Json.NullValueHandling;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.EM
{
    public class CostType
    {
        [JsonProperty("EMGroup")]
        public int EmGroup { get; set; }

        /// <summary>
        /// Named EmCostType because a member may not share its class's name; the JSON key stays
        /// CostType.
        /// </summary>
        [JsonProperty("CostType")]
        public int EmCostType { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }

        [JsonProperty("Abbreviation")]
        [MaxLength(10)]
        public string Abbreviation { get; set; }

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        /// <summary>
        /// Nullable, so a record with no id stays null rather than taking the Guid default.
        /// </summary>
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }

        /// <summary>
        /// Plain int: an absent key leaves 0, and a JSON null makes Newtonsoft throw during
        /// deserialization.
        /// </summary>
        [JsonProperty("KeyID")]
        public int KeyId { get; set; }
    }
}
