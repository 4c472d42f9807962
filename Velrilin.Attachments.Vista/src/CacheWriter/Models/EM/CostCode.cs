/*
 * A plain JSON-mapped record whose attributes fix each wire name; the string length limits are
 * DataAnnotations metadata that Newtonsoft does not check.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using NullValueHandling = Newtonsoft.Json.NullValueHandling;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.EM
{
    public class CostCode
    {
        [JsonProperty("EMGroup")]
        public int EmGroup { get; set; }

        [JsonProperty("CostType")]
        public int CostType { get; set; }

        /// <summary>
        /// C# forbids a member named the same as its enclosing class, so the property is EmCostCode
        /// and the attribute keeps the JSON key as CostCode.
        /// </summary>
        [JsonProperty("CostCode")]
        [MaxLength(10)]
        public string EmCostCode { get; set; }

        [JsonProperty("UM")]
        [MaxLength(3)]
        public string Um { get; set; }
    }
}
