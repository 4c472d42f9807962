/*
 * Output returned after a release-retention batch entry is added. It carries the entry's Co, Mth,
 * BatchId and BatchSeq key.
 */
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.Model;

namespace Velrilin.Attachments.Vista.ap.v2.rel_ret_bat_entries.add
{
    public class AddRelRetBatchEntrySuccessOutput : IBatchEntrySuccessOutput
    {
        public int Co { get; set; }
        
        [JsonIgnore]
        public BatchMonth Mth { get; set; }

        /// <summary>
        /// Newtonsoft.Json writes this under the name "Mth" in place of the ignored BatchMonth,
        /// using BatchMonth.ToString().
        /// </summary>
        [JsonProperty(PropertyName = "Mth")]
        public string StrMth => Mth.ToString();
        public int BatchId { get; set; }
        public int BatchSeq { get; set; }
        [JsonIgnore]
        public int KeyID { get; set; }
    }
}
