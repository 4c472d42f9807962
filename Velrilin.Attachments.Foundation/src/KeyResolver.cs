using Newtonsoft.Json.Linq;
using System;
using System.Linq;

namespace Velrilin.Attachments.Foundation
{
    
    public static class KeyResolver
    {
        /// <summary>
        /// Create new resolver
        /// result Func<KeyName, PropertyValue>
        /// </summary>
        /// <param name="keyName">string</param>
        /// <param name="propsNames">string[]</param>
        /// <returns>Func< object, ValueTuple< string, string[]> ></returns>
        public static Func<object, ValueTuple<string, string[]>> NewKeyResolver(string keyName, params string[] propsNames)
        {
            // The values come out in the object's property order, not in propsNames order. A
            // listed property that is missing is skipped, so the array may be shorter than
            // propsNames.
            return cachedData =>
            {
                // JObject.FromObject uses the Json.NET serialization names, so propsNames must
                // match JSON names such as JsonProperty values, not C# member names.
                var values = JObject.FromObject(cachedData)
                    .Properties()
                    .Where(p => propsNames.Contains(p.Name))
                    .Select(p => p.Value.Value<string>());
                return new ValueTuple<string, string[]>(keyName, values.ToArray());
            };
        }
    }
}
