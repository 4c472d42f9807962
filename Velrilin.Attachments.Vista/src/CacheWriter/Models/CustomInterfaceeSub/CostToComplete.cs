/*
 * Carries one cost row for a project, identified by a company number and a project code, as a flat
 * record that Newtonsoft.Json maps to and from fixed key names. The three money amounts go through
 * DecimalConverter rather than the default decimal handling.
 */
using System.ComponentModel.DataAnnotations;
using Velrilin.Attachments.Vista.CacheWriter.Models.CustomInterfaceeSub;
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.CustomInterfaceeSub
{
    public class CostToComplete
    {
        [JsonProperty("ProjectCompany")]
        public int ProjectCompany { get; set; }

        [JsonProperty("ProjectCode")]
        public string ProjectCode { get; set; }

        [JsonProperty("CostName")]
        public string CostName { get; set; }

        /// <summary>
        /// Renaming a C# property here is harmless, but changing the JsonProperty string changes
        /// the key that is read and written.
        /// </summary>
        [JsonProperty("OriginalContract")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal OriginalContract { get; set; }

        [JsonProperty("ChangeOrders")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal ChangeOrders { get; set; }

        [JsonProperty("JobToDate")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal JobToDate { get; set; }

    }
}
