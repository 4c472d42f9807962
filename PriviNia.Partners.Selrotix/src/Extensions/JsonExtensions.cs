using Newtonsoft.Json;

namespace PriviNia.Partners.Selrotix.Extensions
{
    public static class JsonExtensions
    {
        /// <summary>
        /// The object as JSON, for the logs.
        /// </summary>
        public static string ToJson(this object value) => JsonConvert.SerializeObject(value);
    }
}
