/*
 * Reads Sage 300 data over ODBC as JSON objects. GetConnection opens a connection from the system
 * config, CreateCustomFieldsSelectAllStatement builds an explicit column list from a schema-only
 * query, and QueryJObject runs SQL through Dapper and turns each row into a JObject. Conversion
 * uses one shared serializer that carries DecimalConverter, so decimals are written as strings and
 * read back from numbers or numeric strings.
 */
using Dapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;

namespace Velrilin.Attachments.Sage300
{
    public static class DbConnectionExtensions
    {
        /// <summary>
        /// Created on the first GetJsonSerializer call and reused after that.
        /// </summary>
        static JsonSerializer _jsonSerializer;

        public static JsonSerializer GetJsonSerializer()
        {
            if (_jsonSerializer != null)
                return _jsonSerializer;

            _jsonSerializer = JsonSerializer.CreateDefault();
            _jsonSerializer.Converters.Add(new DecimalConverter());
            return _jsonSerializer;
        }


        /// <summary>
        /// Sage will return an error when requesting all columns on some tables, so we need to explicitly specify columns :(
        /// </summary>
        public static string CreateCustomFieldsSelectAllStatement(this IDbConnection dbConnection, string tableName)
        {
            // Columns Job (string) and Start (TimeSpan) give "SELECT Job, CAST(Start AS VARCHAR)
            // AS Start FROM " followed by the table name.
            var selectStatement = "SELECT ";
            using (var command = dbConnection.CreateCommand())
            {
                command.CommandText = "SELECT * FROM " + tableName;

                // SchemaOnly returns the column metadata without fetching any rows.
                using (var reader = command.ExecuteReader(CommandBehavior.SchemaOnly))
                using (var schema = reader.GetSchemaTable())
                {

                    var first = true;
                    foreach (DataRow row in schema.Rows)
                    {

                        if (first)
                            first = false;
                        else
                            selectStatement += ", ";

                        // Time columns are cast to VARCHAR in SQL and keep their own name as
                        // alias, so results hold text rather than TimeSpan values.
                        bool isTime = row.Field<Type>("DataType") == typeof(TimeSpan);
                        var selectAlias = row.Field<string>("ColumnName");
                        if (isTime)
                            selectStatement += "CAST(" + selectAlias + " AS VARCHAR) AS " + selectAlias;
                        else
                            selectStatement += selectAlias;
                    }
                }
            }

            selectStatement += " FROM " + tableName;

            return selectStatement;
        }
        public static OdbcConnection GetConnection(this ConfigModels.Sage300SystemConfig config)
        {
            OdbcConnection connection = new OdbcConnection(config.ConnectionString);
            // Returned already open; the caller owns the connection and must dispose it.
            connection.Open();
            return connection;
        }

        /// <summary>
        /// An iterator: the query runs only when enumeration starts, and each Dapper row is turned
        /// into a JObject keyed by its column names.
        /// </summary>
        public static IEnumerable<JObject> QueryJObject(this IDbConnection dbConnection, string sqlQuery, object parameters = null)
        {
            var results = dbConnection.Query<object>(sqlQuery, param: parameters);

            foreach (var r in results)
            {
                yield return JObject.FromObject(r, GetJsonSerializer());
            }
        }

    }


    /// <summary>
    /// Reads decimal and decimal? from JSON numbers or numeric strings and writes them as strings.
    /// </summary>
    public class DecimalConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(decimal) || objectType == typeof(decimal?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JToken token = JToken.Load(reader);
            if (token.Type == JTokenType.Float || token.Type == JTokenType.Integer)
            {
                return token.ToObject<decimal>();
            }
            // decimal.TryParse uses the current culture, so whether "1,5" or "1.5" parses depends
            // on the machine's settings.
            if (token.Type == JTokenType.String && decimal.TryParse(token.ToString(), out var val))
            {
                return val;
            }
            // Null is accepted only for decimal?; a null for a plain decimal, or any other token,
            // ends in the exception below.
            if (token.Type == JTokenType.Null && objectType == typeof(decimal?))
            {
                return null;
            }
            throw new JsonSerializationException(string.Format("Could not parse provided value ({0} : {1} : {2}) to decimal. Please provide valid decimal.", reader.Path, token, reader.ValueType));
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // 12.50m is written as the string "12.50".
            if (value != null)
                JToken.FromObject(value.ToString()).WriteTo(writer);
        }
    }
}
