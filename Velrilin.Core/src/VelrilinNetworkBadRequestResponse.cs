/*
 * Plain classes that a bad-request reply body is read into: operation, status, and an error with
 * per-target detail messages.
 */
using Newtonsoft.Json;

namespace Velrilin.Core
{
    public class VelrilinNetworkBadRequestResponse
    {
        /// <summary>
        /// Operation and Status have no JsonProperty names, so they bind by default name matching.
        /// </summary>
        public string Operation { get; set; }

        public string Status { get; set; }

        public VelrilinNetworkError Error { get; set; }
    }

    public class VelrilinNetworkError
    {
        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("details")]
        public VelrilinNetworkErrorDetail[] Details { get; set; }
    }

    public class VelrilinNetworkErrorDetail
    {
        [JsonProperty("target")]
        public string Target { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
