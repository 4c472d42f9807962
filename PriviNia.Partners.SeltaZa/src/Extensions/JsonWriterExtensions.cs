/*
 * Writes every remaining row of a data reader as a JSON object whose property names are the column
 * names.
 */
using System.Data;
using Newtonsoft.Json;

namespace PriviNia.Partners.SeltaZa.Extensions {
    public static class JsonWriterExtensions {
        /// <summary>
        /// Consumes the reader to its end and writes only the objects; any enclosing array or
        /// property must be opened and closed by the caller.
        /// </summary>
        public static void WriteToJsonWriter(this IDataReader rdr, JsonWriter jsonWriter) {
            while (rdr.Read()) {
                jsonWriter.WriteStartObject();
                for (var i = 0; i < rdr.FieldCount; i++) {
                    jsonWriter.WritePropertyName(rdr.GetName(i));
                    jsonWriter.WriteValue(rdr[i]);
                }

                jsonWriter.WriteEndObject();
            }
        }
    }
}
