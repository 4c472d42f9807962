/*
 * A document that holds one data object's JSON payload for a subscriber, with its hash, modified
 * time, id and partition key. Newtonsoft writes each property under the lowercase JSON name set in
 * its attribute.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Velrilin.Core.DocumentStorage
{
    [JsonObject]
    public class IntegrationData 
    {
        /// <summary>
        /// Leaves PartitionKey null.
        /// </summary>
        public IntegrationData()
        {
        }

        /// <summary>
        /// The Guid is stored through Newtonsoft's implicit Guid-to-JToken conversion.
        /// </summary>
        public IntegrationData(Guid partitionKey)
        {
            PartitionKey = partitionKey;
        }

        [JsonProperty("modifiedUtc")]
        public DateTime ModifiedUtc { get; set; }

        [JsonProperty("subscriberId")]
        public int SubscriberId { get; set; }

        [JsonProperty("dataObjectId")]
        public int DataObjectId { get; set; }

        [JsonProperty("data")]
        public JObject Data { get; set; }

        [JsonProperty("hash")]
        public int Hash { get; set; }

        [Obsolete("Do not use this attribute as this is going to be decommissioned now.")]
        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("id")]
        public Guid Id { get; set; }

        /// <summary>
        /// It is typed as JToken, so a partition key of any JSON value shape fits here.
        /// </summary>
        [JsonProperty("partitionKey")]
        public JToken PartitionKey { get; set; }
    }
}
