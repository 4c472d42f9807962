/*
 * Holds one sync step as an operation name with an optional key and data, checked when built and
 * serialised with Newtonsoft, which leaves key and data out of the JSON when they are null.
 */
using Newtonsoft.Json;
using System;

namespace Velrilin.Attachments.Spectrum.Shared
{
    /// <summary>
    /// Sync operation for upsert/delete.
    /// </summary>
    public class SyncOperation
    {
        /// <summary>
        /// Operation type.
        /// </summary>
        [JsonProperty("operation")]
        public string Operation { get; }

        /// <summary>
        /// Primary key of the record.
        /// </summary>
        [JsonProperty("key", NullValueHandling = NullValueHandling.Ignore)]
        public string Key { get; }

        /// <summary>
        /// Record data.
        /// </summary>
        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public object Data { get; }

        /// <summary>
        /// Passes a null key, so records built this way serialise without a "key" field.
        /// </summary>
        public SyncOperation(string operation, object data) : this(operation, null, data)
        {
        }

        public SyncOperation(string operation, string key, object data)
        {
            // Null is checked first so it gets ArgumentNullException, while "" or "  " reach the
            // next check and get ArgumentException.
            if (operation == null)
            {
                throw new ArgumentNullException(nameof(operation));
            }

            if (string.IsNullOrWhiteSpace(operation))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(operation));
            }

            // The properties have getters only, so these values are fixed once the object is
            // built.
            Operation = operation;
            Key = key;
            Data = data;
        }
    }
}
