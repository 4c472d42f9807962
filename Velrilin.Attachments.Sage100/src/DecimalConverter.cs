/*
 * Newtonsoft JSON converter for decimal and nullable decimal that accepts JSON numbers or numeric
 * strings on read and writes decimals as JSON strings. Reading loads the whole token and branches
 * on its type; any other token, including null for a non-nullable decimal, throws
 * JsonSerializationException.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Velrilin.Attachments.Sage100
{
    public class DecimalConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(decimal) || objectType == typeof(decimal?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jToken = JToken.Load(reader);

            if (jToken.Type == JTokenType.Float || jToken.Type == JTokenType.Integer)
            {
                return jToken.ToObject<decimal>();
            }
            else if (jToken.Type == JTokenType.String)
            {
                // TryParse uses the current culture, e.g. "12.5" parses as 12.5 where the decimal
                // separator is a period.
                if (decimal.TryParse(jToken.ToString(), out decimal val))
                {
                    return val;
                }

                throw new JsonSerializationException(
                    $"Could not parse provided value ({reader.Path} : {jToken} : {reader.ValueType}) to decimal. Please provide valid decimal."
                    );
            }
            else if (jToken.Type == JTokenType.Null && objectType == typeof(decimal?))
            {
                return null;
            }

            throw new JsonSerializationException(
                    $"Could not parse provided value ({reader.Path} : {jToken} : {reader.ValueType}) to decimal. Please provide valid decimal."
                    );
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value != null)
            {
                // The decimal's own text is written, so 12.50m is emitted as the string "12.50"
                // rather than as a number.
                var val = value.ToString();

                var jToken = JToken.FromObject(val);

                jToken.WriteTo(writer);
            }
        }
    }
}
