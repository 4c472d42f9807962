/*
 * Result of cancelling a batch: whether it succeeded and whether the batch had already been
 * cancelled, using camelCase JSON names.
 */
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using System.Net.Http;
using System.Resources;
using static Newtonsoft.Json.JsonConvert;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model
{
    public class CancelBatchOutput
    {
        [JsonProperty("success")]
        public bool Success { get; set; }
        [JsonProperty("batchWasAlreadyCanceled")]
        public bool BatchWasAlreadyCanceled { get; set; }
    }
}
