/*
 * Result of a batch operation carrying company, batch month, batch id and key, with the month
 * serialized in its string form.
 */
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using System.Net.Http;
using System.Resources;
using static Newtonsoft.Json.JsonConvert;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model
{
    public class BatchSuccessOutputV1
    {
        public int Co { get; set; }
        [JsonIgnore]
        public BatchMonth Mth { get; set; }
        /// <summary>
        /// The member is private, but JsonProperty opts it into serialization as "Mth".
        /// </summary>
        [JsonProperty("Mth")]
        private string _Mth => Mth.ToString();
        public int BatchId { get; set; }
        public int KeyID { get; set; }
    }
}
