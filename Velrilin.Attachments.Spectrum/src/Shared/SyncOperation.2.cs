/*
 * One cache sync operation as serialized for the data cache, holding an operation name, an
 * optional key and data; a null key or null data is left out of the JSON.
 */
using Newtonsoft.Json;
using System;

namespace Velrilin.Attachments.Spectrum.Shared
{
    public class SyncOperation
    {
        [JsonProperty(PropertyName = "operation")]
        public string Operation { get; }

        [JsonProperty(PropertyName = "key", NullValueHandling = NullValueHandling.Ignore)]
        public string Key { get; }

        [JsonProperty(PropertyName = "data", NullValueHandling = NullValueHandling.Ignore)]
        public object Data { get; }        

        /// <summary>
        /// Leaves the key null, so the serialized operation has no key property.
        /// </summary>
        public SyncOperation(string operation, object data) : this(operation, null, data) {}

        /// <summary>
        /// A null operation throws ArgumentNullException, and an empty or whitespace one throws
        /// ArgumentException; key and data may be null.
        /// </summary>
        public SyncOperation(string operation, string key, object data)
        {
            if (operation == null)
            {
                throw new ArgumentNullException(nameof(operation));
            }

            if (string.IsNullOrWhiteSpace(operation))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(operation));
            }

            Operation = operation;
            Key = key;
            Data = data;
        }
    }
}
