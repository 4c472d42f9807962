/*
 * Carries the company, month and an optional payroll group and end date for a batch-creation
 * request, serialized by Newtonsoft.Json under the given property names.
 */
using System;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers
{
    public class CreateBatchRequest
    {
        [JsonProperty("Co")]
        public int Co { get; set; }

        [JsonProperty("Mth")]
        public DateTime Mth { get; set; }

        /// <summary>
        /// When this or PREndDate is null, the property is left out of the JSON entirely.
        /// </summary>
        [JsonProperty("PRGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? PrGroup { get; set; }


        [JsonProperty("PREndDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PrEndDate { get; set; }

      
    }
}
