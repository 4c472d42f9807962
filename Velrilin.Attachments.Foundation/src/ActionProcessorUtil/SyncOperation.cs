/*
 * Holds a read-only sync operation name with an optional key and payload, serialized by
 * Newtonsoft.Json as "operation", "key" and "data".
 */
using Newtonsoft.Json;
using System;

namespace Velrilin.Attachments.Foundation.ActionProcessorUtil
{
    public class SyncOperation
    {
        [JsonProperty("operation")]
        public string Operation { get; }

        /// <summary>
        /// A null Key or Data is left out of the JSON instead of being written as null.
        /// </summary>
        [JsonProperty("key", NullValueHandling = NullValueHandling.Ignore)]
        public string Key { get; }

        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public object Data { get; }

        public SyncOperation(string operation, object data)
            : this(operation, null, data)
        {
        }

        public SyncOperation(string operation, string key, object data)
        {
            if (operation == null)
            {
                throw new ArgumentNullException("operation");
            }

            // An empty or blank value such as " " gets an ArgumentException, while null gets an
            // ArgumentNullException from the check above.
            if (string.IsNullOrWhiteSpace(operation))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", "operation");
            }

            this.Operation = operation;
            this.Key = key;
            this.Data = data;
        }
    }
}
