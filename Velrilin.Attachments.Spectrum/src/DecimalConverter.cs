/*
 * Converts JSON values to and from decimal for Json.NET. On read, numbers and numeric strings
 * become decimal, null is accepted only when the target is decimal?, and anything else raises
 * JsonSerializationException. On write, the value's string form is emitted as a JSON string.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Velrilin.Attachments.Spectrum
{
    public class DecimalConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(decimal) || objectType == typeof(decimal?);
        }

        public override object ReadJson (JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JToken token = JToken.Load(reader);

            if (token.Type == JTokenType.Float || token.Type == JTokenType.Integer)
            {
                return token.ToObject<decimal>();
            }
            if (token.Type == JTokenType.String)
            {
                // A string token such as "12.50" is parsed with Decimal.TryParse into 12.50m; text
                // that does not parse raises the same exception as unsupported tokens.
                return Decimal.TryParse(token.ToString(), out var res) ? res : throw new JsonSerializationException($"Could not parse provided value ({reader.Path} : {token} : {reader.ValueType}) to decimal. Please provide valid decimal.");
            }
            // A null token is accepted only for decimal?; for plain decimal it falls through to
            // the exception below.
            if (token.Type == JTokenType.Null && objectType == typeof(decimal?))
            {
                return null;
            }

            throw new JsonSerializationException($"Could not parse provided value ({reader.Path} : {token} : {reader.ValueType}) to decimal. Please provide valid decimal.");
        }

        public override void WriteJson(JsonWriter writer, Object value, JsonSerializer serializer)
        {
            // A non-null value is written as a JSON string, so 12.50m becomes "12.50"; a null
            // value writes nothing.
            if (value is not null)
                JToken.FromObject($"{value}").WriteTo(writer);
        }
    }
}
