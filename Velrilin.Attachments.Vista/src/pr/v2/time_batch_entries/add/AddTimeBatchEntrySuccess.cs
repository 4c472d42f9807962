/*
 * Success payload for an added time batch entry, serialized under the same JSON names. Mth stays a
 * string and KeyID is a 64-bit integer.
 */
using System;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.pr.v2.time_batch_entries.add
{
    public class AddTimeBatchEntrySuccess
    {
        [JsonProperty("Co")] public int Co { get; set; }
        [JsonProperty("Mth")] public string Mth { get; set; }
        [JsonProperty("BatchId")] public int BatchId { get; set; }
        [JsonProperty("BatchSeq")] public int BatchSeq { get; set; }
        [JsonProperty("KeyID")] public Int64 KeyID { get; set; }
    }
}
