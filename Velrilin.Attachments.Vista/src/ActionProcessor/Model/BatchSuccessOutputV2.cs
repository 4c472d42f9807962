/*
 * Batch result shaped like the V1 form, plus the same "__locked" and "__wasUnlocked" flags that
 * the lock result uses. One JSON object therefore reports both the batch keys and the batch's lock
 * state.
 */
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using System.Net.Http;
using System.Resources;
using static Newtonsoft.Json.JsonConvert;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model
{
    public class BatchSuccessOutputV2
    {
        [JsonProperty("__locked")]
        public bool Locked { get; set; }
        [JsonProperty("__wasUnlocked")]
        public bool WasUnlocked { get; set; }
        public int Co { get; set; }
        [JsonIgnore]
        public BatchMonth Mth { get; set; }
        [JsonProperty("Mth")]
        private string _Mth => Mth.ToString();
        public int BatchId { get; set; }
        public int KeyID { get; set; }
    }
}
