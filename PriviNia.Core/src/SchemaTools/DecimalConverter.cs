/*
 * Json.NET converter for decimal and nullable decimal. It reads numbers and numeric strings and
 * writes values as JSON strings. Reading loads the whole token first. Integer and float tokens
 * convert directly, strings go through decimal.TryParse, null is accepted only for the nullable
 * type, and anything else throws a serialization error.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace PriviNia.Core.SchemaTools
{
    public class DecimalConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(decimal) || objectType == typeof(decimal?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var value = JToken.Load(reader);
            if (value.Type == JTokenType.Float || value.Type == JTokenType.Integer)
            {
                return value.ToObject<decimal>();
            }
            else if (value.Type == JTokenType.String)
            {
                // TryParse uses the current culture, so whether "1,5" or "1.5" is accepted depends
                // on the locale.
                if (decimal.TryParse(value.ToString(), out decimal result))
                {
                    return result;
                }

                throw new JsonSerializationException(
                        $"Could not parse provided value ({reader.Path} : {value} : {reader.ValueType}) to decimal. Please provide valid decimal.");
            }
            else if (value.Type == JTokenType.Null && objectType == typeof(decimal?))
            {
                return null;
            }
            else
            {
                throw new JsonSerializationException(
                        $"Could not parse provided value ({reader.Path} : {value} : {reader.ValueType}) to decimal. Please provide valid decimal.");
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // The value goes out as its ToString text inside a JSON string, keeping its scale, so
            // 1.50m becomes "1.50".
            if (value != null)
                JToken.FromObject(value.ToString()).WriteTo(writer);
        }
    }
}
