/*
 * Request model pairing a lock key with a token held as JSON.
 */
using Newtonsoft.Json.Linq;

namespace PriviNia.Core.Tools.TokenApiClient
{
    public class PersistTokenRequest
    {
        public string LockKey { get; set; }

        public JObject Token { get; set; }
    }
}
