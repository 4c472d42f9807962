using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Spectrum.Extensions
{
    /// <summary>
    /// Additional helping methods for JObject
    /// </summary>
    public static class JObjectExtensions
    {
        /// <summary>
        /// Sets the default value. Useful for the required fields.
        /// </summary>
        /// <param name="jObject"></param>
        /// <param name="token"></param>
        /// <param name="value"></param>
        public static void SetDefaultValue(this JObject jObject, string token, string value)
        {
            // A value that reads as a non-null string is kept, while a missing key or a JSON null
            // is replaced. Remove comes before Add because Add throws when the key already exists.
            if (jObject[token]?.Value<string>() != null)
            {
                return;
            }

            jObject.Remove(token);
            jObject.Add(token, value);
        }

        /// <summary>
        /// Sets the default value. Useful for the required fields.
        /// </summary>
        /// <param name="jObject"></param>
        /// <param name="token"></param>
        /// <param name="value"></param>
        public static void SetDefaultValue(this JObject jObject, string token, int value)
        {
            // Same rule as the string overload. The check reads the current value as a string, so
            // an existing 0 is kept.
            if (jObject[token]?.Value<string>() != null)
            {
                return;
            }

            jObject.Remove(token);
            jObject.Add(token, value);
        }

        /// <summary>
        /// Fixes date format to expected format.
        /// Pls check JToken.Value
        /// </summary>
        /// <param name="input"></param>
        public static void FixDateFormat(this JToken input, string token)
        {
            // Values that are missing or cannot be parsed in the current culture are left
            // unchanged. A parsed value is rewritten as month/day/year, and any time part is
            // dropped.
            if (DateTime.TryParse(input.Value<string>(token), out var result) == false)
            {
                return;
            }
            input[token] = result.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Create key based on the sent fields(default for ID dictionary)
        /// </summary>
        /// <param name="jObject"></param>
        /// <param name="keys">Keys(fields) to combine</param>
        /// <returns></returns>
        public static JObject ConcatenatedKeyBuilder(this JObject jObject, params string[] keys)
        {
            // Values are joined with "__" in the order the keys are given, and a missing key adds
            // an empty part. Add throws if __concatenatedKey already exists, so call this once per
            // object.
            string key = string.Join("__", keys.Select(pk => jObject[pk]));
            jObject.Add("__concatenatedKey", key);
            return jObject;
        }
    }
}
