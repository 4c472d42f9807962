/*
 * Carries the timecard entries to create, serialized as a JSON array under the key "Creates".
 */
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model.TimecardEntryBatch
{
    public class CreateTimecardEntryBatch : TimecardEntryBatchBase
    {
        [JsonProperty("Creates")]
        public TimecardEntry[] TimeCardEntries { get; set; }
    }
}
