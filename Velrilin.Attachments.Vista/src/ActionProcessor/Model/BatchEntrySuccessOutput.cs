/*
 * Describes one successfully processed batch entry by company, batch month, batch id, sequence and
 * key, and writes the month to JSON as text.
 */
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using System.Net.Http;
using System.Resources;
using static Newtonsoft.Json.JsonConvert;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model
{
    public class BatchEntrySuccessOutput : IBatchEntrySuccessOutput
    {
        public int Co { get; set; }
        [JsonIgnore]
        public BatchMonth Mth { get; set; }
        /// <summary>
        /// Only this string form of Mth reaches JSON, under "Mth". Because it is get-only, it is
        /// never read back on deserialization.
        /// </summary>
        [JsonProperty("Mth")]
        public string StrMth => Mth.ToString();
        public int BatchId { get; set; }
        public int BatchSeq { get; set; }
        public int KeyID { get; set; }
    }
}
