/*
 * Batch update payload that inherits BatchId and maps the JSON key Updates to an array of
 * TimecardEntry rows.
 */
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model.TimecardEntryBatch
{
    public class UpdateTimecardEntryBatch : TimecardEntryBatchBase
    {
        [JsonProperty("Updates")]
        public TimecardEntry[] TimeCardEntries { get; set; }
    }
}
