/*
 * Wraps Newtonsoft conversion with null guards. Serializing null yields null instead of the text
 * "null", and deserializing a null or empty string yields default(T), such as null or 0.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Velrilin.Attachments.Foundation.JsonUtil
{
    public static class Json
    {
        public static string Serialize(object obj)
        {
            if (obj == null)
            {
                return null;
            }

            return JsonConvert.SerializeObject(obj);
        }

        public static T Deserialize<T>(this string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }

            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
