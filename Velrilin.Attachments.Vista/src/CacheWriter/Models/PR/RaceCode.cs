/*
 * Holds one race code entry as a flat object that Newtonsoft.Json maps through explicit JSON
 * names. Description and UniqueAttchID are omitted from output when null, while the other four
 * properties are always written.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

// ReSharper disable InconsistentNaming
#pragma warning disable CS1591
namespace Velrilin.Attachments.Vista.CacheWriter.Models.PR
{
    public class RaceCode
    {
        [JsonProperty(
            "Description",
            NullValueHandling = NullValueHandling.Ignore
            )]
        [MaxLength(30)]
        public string Description { get; set; }

        [JsonProperty(
            "EEOCat"
            )]
        [MaxLength(1)]
        public string EeoCat { get; set; }

        /// <summary>
        /// KeyId and PrCo are non-nullable ints, so a JSON null in either makes reading throw.
        /// </summary>
        [JsonProperty(
            "KeyID"
            )]
        public int KeyId { get; set; }

        [JsonProperty(
            "PRCo"
            )]
        public int PrCo { get; set; }

        [JsonProperty(
            "Race"
            )]
        [MaxLength(2)]
        public string Race { get; set; }

        [JsonProperty(
            "UniqueAttchID",
            NullValueHandling = NullValueHandling.Ignore
            )]
        public Guid? UniqueAttchId { get; set; }
    }
}
