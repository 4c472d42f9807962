/*
 * Result of a lock request: whether the batch is now locked and whether it was unlocked before,
 * under double-underscore JSON names.
 */
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using System.Net.Http;
using System.Resources;
using static Newtonsoft.Json.JsonConvert;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model
{
    public class LockOutput
    {
        [JsonProperty("__locked")]
        public bool Locked { get; set; }
        [JsonProperty("__wasUnlocked")]
        public bool WasUnlocked { get; set; }
    }
}
