/*
 * JSON model whose camelCase names subscriberId, actionPath and actionInstanceId map onto typed
 * properties through Json.NET attributes.
 */
using System;
using Newtonsoft.Json;

namespace PriviNia.Core.SystemInterface
{
    public class DequeuedActionResponse
    {
        [JsonProperty("subscriberId")]
        public int SubscriberId { get; set; }
        [JsonProperty("actionPath")]
        public string ActionPath { get; set; }
        [JsonProperty("actionInstanceId")]
        public Guid ActionInstanceId { get; set; }
    }
}
