/*
 * Binds one distribution-code row to JSON keys through Newtonsoft.Json. Rate passes through
 * DecimalConverter, and a null Description or UniqueAttchID is left out of output.
 */
using System;
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.AR
{
    public class DistributionCode
    {
        public DistributionCode()
        { }

        [JsonProperty("CustGroup")]
        public int CustGroup{get;set;}

        [JsonProperty("MiscDistCode")]
        [MaxLength(10)]
        public string MiscDistCode{get;set;}

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description{get;set;}

        [JsonProperty("Rate")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Rate{get;set;}

        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchID{get;set;}

        /// <summary>
        /// The C# name KeyId differs in casing from the key; the attribute fixes the JSON name as
        /// KeyID.
        /// </summary>
        [JsonProperty("KeyID")]
        public long KeyId{get;set;}
    }
}
