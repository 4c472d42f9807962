using System;
using Newtonsoft.Json;

namespace Velrilin.Core.InterfaceSystem
{
    /// <summary>
    ///     Data object used to store cached
    /// </summary>
    public class CacheRecord<T>
    {
        /// <summary>
        /// The lower-case JSON names set the serialized shape, so renaming them breaks documents
        /// already written in that form.
        /// </summary>
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("modifiedUtc")]
        public DateTime ModifiedUtc { get; set; }

        [JsonProperty("data")]
        public T Data { get; set; }
    }
}
