/*
 * The request body for streaming cache records, serialized by Newtonsoft under the JSON names
 * given in its attributes.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Velrilin.Core.Client
{
    public class CacheRecordsRequestV2
    {
        /// <summary>
        /// The workspace id goes out under the JSON name "subscriberId", so the wire name differs
        /// from the property name.
        /// </summary>
        [JsonProperty("subscriberId")]
        public long WorkspaceId { get; set; }

        [JsonProperty("dataObjectId")]
        public long DataObjectId { get; set; }

        [JsonProperty("recordLimit")]
        public int? RecordLimit { get; set; }

        /// <summary>
        /// Both modified-date bounds are sent as plain strings and are not parsed here.
        /// </summary>
        [JsonProperty("startModifiedDate")]
        public string StartModifiedDate { get; set; }

        [JsonProperty("endModifiedDate")]
        public string EndModifiedDate { get; set; }

        [JsonProperty("filters")]
        public IEnumerable<ExplorerFilter> Filters { get; set; }

        [JsonProperty("selectProperties")]
        public IEnumerable<string> SelectProperties { get; set; }

        [JsonProperty("continuationToken")]
        public string ContinuationToken { get; set; }
    }
}
