/*
 * Base for timecard batch payloads, carrying the BatchId under the JSON key BatchId.
 */
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model.TimecardEntryBatch
{
    public class TimecardEntryBatchBase
    {
        [JsonProperty("BatchId")]
        public int BatchId { get; set; }
    }
}
