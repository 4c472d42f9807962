/*
 * Response model with a lock flag, an integer status code and a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PriviNia.Core.Tools.TokenApiClient
{
    public class TokenStorageResponse
    {
        public bool IsLocked { get; set; }

        public int StatusCode { get; set; }

        public JObject Token { get; set; }
    }
}
