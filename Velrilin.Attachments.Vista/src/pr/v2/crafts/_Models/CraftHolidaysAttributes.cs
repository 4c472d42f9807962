/*
 * Describes the JSON shape of a craft holiday record, keyed by PRCo, Craft and Holiday date.
 * Description and UniqueAttchID are written even when null.
 */
using System;
using Newtonsoft.Json;
using PriviNia.Core.SchemaTools;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Vista.pr.v2.crafts._Models
{
    public class CraftHolidaysAttributes
    {
        [JsonProperty("PRCo")]
        public int PRCo { get; set; }

        [MaxLength(10)]
        [JsonProperty("Craft")]
        public string Craft { get; set; }

        /// <summary>
        /// Non-nullable, so a record without a date deserializes as default(DateTime) rather than
        /// null.
        /// </summary>
        [JsonProperty("Holiday")]
        public DateTime Holiday { get; set; }

        [MaxLength(30)]
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Include)]
        public string Description { get; set; }
        
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Include)]
        public Guid? UniqueAttchID { get; set; }

        /// <summary>
        /// A missing KeyID reads as 0.
        /// </summary>
        [JsonProperty("KeyID")]
        public long KeyID { get; set; }
    }
}
