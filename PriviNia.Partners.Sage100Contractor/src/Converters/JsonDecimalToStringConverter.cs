using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PriviNia.Partners.Sage100Contractor.Converters
{
    public class JsonDecimalToStringConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Writes the value as text with six decimals in the current culture, so 1234.5 becomes
            // "1,234.500000" under en-US.
            writer.WriteValue(((decimal) value).ToString("N6")); 
        }

        /// <summary>
        /// Parses the token unless it is a JSON null; for a null token the existing value
        /// comes back as is.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if(reader.TokenType != JsonToken.Null)
            {
                return decimal.Parse(JToken.ReadFrom(reader).Value<string>());
            }

            return existingValue;
        }

        public override bool CanConvert(Type objectType)
        {
            // Claims both decimal and nullable decimal.
            return (objectType == typeof(Decimal) || objectType == typeof(decimal?));
        }
    }
}
