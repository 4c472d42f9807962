/*
 * Parses JSON strings in month/day/year form into DateTime values, using the invariant culture so
 * the result doesn't depend on the machine's locale.
 */
using System;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Velrilin.Attachments.Spectrum {
    public class CustomDateTimeConverter : JsonConverter<DateTime> {
        public override DateTime Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) {
            // For example "03/07/2021" becomes March 7, 2021 at midnight; any other layout throws
            // FormatException.
            return DateTime.ParseExact(reader.GetString(), "MM/dd/yyyy", CultureInfo.InvariantCulture);
        }

        public override void Write(Utf8JsonWriter writer, DateTime value, JsonSerializerOptions options) {
            // Serializing a DateTime with this converter registered always throws.
            throw new NotSupportedException();
        }
    }
}
