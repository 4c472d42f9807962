/*
 * Result of an unlock request: whether the batch is now unlocked and whether it was locked
 * beforehand, using double-underscore JSON names.
 */
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using System.Net.Http;
using System.Resources;
using static Newtonsoft.Json.JsonConvert;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model
{
    public class UnlockOutput
    {
        [JsonProperty("__unlocked")]
        public bool Unlocked { get; set; }
        [JsonProperty("__wasLocked")]
        public bool WasLocked { get; set; }
    }
}
