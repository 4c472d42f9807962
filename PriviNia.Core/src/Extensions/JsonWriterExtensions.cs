/*
 * Streams rows from a data reader into a Newtonsoft JSON writer. Each row becomes one JSON object
 * with a property per column, named after that column. No array brackets are written here.
 */
using Newtonsoft.Json;
using System.Data;

namespace PriviNia.Core.Extensions
{
    public static class JsonWriterExtensions
    {
        public static void WriteToJsonWriter(this IDataReader rdr, JsonWriter jsonWriter)
        {
            // Advances the reader itself, so rows already read are not written and the reader ends
            // exhausted.
            while (rdr.Read())
            {
                rdr.WriteOneRecordToJsonWriter(jsonWriter);
            }
        }

        public static void WriteOneRecordToJsonWriter(this IDataReader rdr, JsonWriter jsonWriter)
        {
            jsonWriter.WriteStartObject();

            var fieldCount = rdr.FieldCount;

            for (int i = 0; i < fieldCount; i++)
            {
                jsonWriter.WritePropertyName(rdr.GetName(i));
                jsonWriter.WriteValue(rdr[i]);
            }

            jsonWriter.WriteEndObject();
        }
    }
}
