using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.CacheWriter
{
    public static class JTokenExtensions
    {
        /// <summary>
        /// JToken.DeepEquals called on the first token: two null tokens are equal.
        /// </summary>
        public static bool DeepEquals(this JToken token, JToken other) => JToken.DeepEquals(token, other);
    }
}
