/*
 * Builds an immutable sync operation, with a required operation name and an optional key and
 * payload, that Newtonsoft.Json writes as operation, key and data and leaves out key or data when
 * null.
 */
using Newtonsoft.Json;
using System;

namespace Velrilin.Attachments.Sage100.VelrilinPlatform
{
    public class SyncOperation
    {
        [JsonProperty("operation")]
        public string Operation { get; }

        [JsonProperty("key", NullValueHandling = NullValueHandling.Ignore)]
        public string Key { get; }

        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public object Data { get; }

        /// <summary>
        /// Chains to the full constructor with a null key, so the key never appears in the JSON.
        /// </summary>
        public SyncOperation(string operation, object data)
            : this(operation, null, data)
        {

        }

        public SyncOperation(string operation, string key, object data)
        {
            if (operation == null)
            {
                throw new ArgumentNullException(nameof(operation));
            }

            // Null is already rejected above, so this catches only empty or whitespace names such
            // as "  ".
            if (string.IsNullOrWhiteSpace(operation))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(operation));
            }

            this.Operation = operation;
            this.Key = key;
            this.Data = data;
        }
    }
}
