/*
 * Identifies a batch to lock by company, month and batch id. The month can be given as a DateTime
 * or as text that must parse.
 */
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using System;
using System.Net.Http;
using System.Resources;
using static Newtonsoft.Json.JsonConvert;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model
{
    public class LockInput
    {
        [JsonProperty("Co")]
        public int Co { get; set; }
        [JsonProperty("Mth")]
        public DateTime Mth { get; set; }
        [JsonProperty("BatchId")]
        public int BatchId { get; set; }

        /// <summary>
        /// Lets the JSON deserializer create an instance and then fill the properties directly.
        /// </summary>
        public LockInput() { }

        public LockInput (int co, string mth, int batchId)
        {
            Co = co;
            // TryParse follows the current culture. Null, empty or unparsable text throws here
            // instead of leaving Mth at its default value.
            if(!DateTime.TryParse(mth, out var parsedMth))
            {
                throw new ArgumentException("Batch Mth must be a valid DateTime format", nameof(mth));
            }
            Mth = parsedMth;
            BatchId = batchId;
        }

        public LockInput(int co, DateTime mth, int batchId)
        {
            Co = co;
            Mth = mth;
            BatchId = batchId;
        }
    }
}
