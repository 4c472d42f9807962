/*
 * Read-only Json.NET converter that turns a single JSON integer or a JSON array of integers into
 * an int array; for example, 5 becomes [5] and [1, 2] stays [1, 2].
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PriviNia.Partners.Selrotix.ConfigModels
{
    public class IntegerOrArrayToArrayJsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
          
            // An integer token goes through Convert.ToInt32, which throws OverflowException
            // outside the int range; any other token is loaded as an array and each element is
            // read as int.
            return
            reader.TokenType ==       JsonToken.Integer
                    ? new[] { Convert.ToInt32(reader.Value) }
                    : JArray.Load(reader).Select(t => t.Value<int>()).ToArray();

        }

        public override bool CanConvert(Type objectType)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returning false makes Json.NET skip WriteJson and write the property with default
        /// serialization.
        /// </summary>
        public override bool CanWrite { get { return false; } }
    }

}
