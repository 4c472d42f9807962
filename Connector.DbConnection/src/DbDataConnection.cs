namespace Connector.DbConnection
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Dynamic;
    using System.Linq;
    using System.Threading.Tasks;

    using Connector.Core;

    using Dapper;

    /// <summary>
    /// Represents a general purpose database connection.
    /// </summary>
    public class DbDataConnection : DataConnection<DbDataConnectionQueryConfig>
    {
        /// <summary>
        /// Gets an instance of <see cref="System.Data.Common.DbConnection"/>.
        /// </summary>
        public System.Data.Common.DbConnection DbConnection { get; }

        /// <summary>
        /// Creates a new instance of <see cref="DbDataConnection"/>.
        /// </summary>
        /// <param name="dbConnection">The <see cref="System.Data.Common.DbConnection"/> instance.</param>
        public DbDataConnection(System.Data.Common.DbConnection dbConnection)
        {
            if (dbConnection == null)
            {
                throw new ArgumentNullException(nameof(dbConnection));
            }
            this.DbConnection = dbConnection;
        }

        /// <summary>
        /// Disposes of <see cref="DbDataConnection"/> resources.
        /// </summary>
        public override void Dispose()
        {
            this.DbConnection.Dispose();
        }

        /// <summary>
        /// Validates a configuration
        /// </summary>
        /// <param name="configuration">The configuration object.</param>
        /// <returns>Any errors.</returns>
        public override IEnumerable<IValidationError> Validate(IConfiguration configuration)
        {
            return configuration.HasSettingsOfType<string>("CommandText");
        }

        /// <summary>
        /// Execute a query an return a result set.
        /// </summary>
        /// <param name="configuration">The query configuration.</param>
        /// <returns>A task representing the asynchronous query.</returns>
        public override async Task<IDataResultSet> GetDataAsync(DbDataConnectionQueryConfig configuration)
        {
            var output = new List<IDictionary<string, object>>();
            IDataSchemaField[] schema;
            List<string> columns;

            using (var reader = await this.GetDataReaderAsync(configuration))
            {
                // The schema is read before any row is consumed, while the reader still describes
                // the result set.
                schema = this.GetDataSchema(reader);
                columns = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToList();
                
                // A DbDataReader enumerates itself as IDataRecord instances, each reading the
                // reader's current row, so values are copied out before the next row is read.
                foreach (IDataRecord record in (IEnumerable)reader)
                {
                    // ExpandoObject gives each row dynamic member access for the host while still
                    // being written through the dictionary interface.
                    IDictionary<string, object> row = new ExpandoObject();
                    foreach (var column in columns)
                    {
                        // Lookup is by name, so when two columns share a name both lookups hit the
                        // first match and the row ends up with one key for them.
                        row[column] = record[column];
                    }
                    output.Add(row);
                }
            }

            // Rows are handed over as object[] so the result set can carry any row shape.
            object[] result = output.ToArray();
            return new DataResultSet(result, schema);
        }

        /// <summary>
        /// Gets the result schema from a data reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>The schema.</returns>
        public override IDataSchemaField[] GetDataSchema(IDataReader reader)
        {
            IDataSchemaField[] schema = reader.GetSchemaTable()
                                              .Rows.Cast<DataRow>()
                                              .Select(
                                                      c =>
                                                          {
                                                              var type = (Type)c["DataType"];

                                                              // Handle nullable
                                                              if ((bool)c["AllowDBNull"] && type.IsValueType)
                                                              {
                                                                  type = typeof(Nullable<>).MakeGenericType(type);
                                                              }

                                                              return new DataSchemaField(
                                                                  (string)c["ColumnName"],
                                                                  type,
                                                                  (bool)c["IsUnique"]);
                                                          })
                                              .ToArray();
            return schema;
        }

        /// <summary>
        /// Executes a query and returns a data reader.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <returns>The reader.</returns>
        public override Task<IDataReader> GetDataReaderAsync(DbDataConnectionQueryConfig configuration)
        {
            var parameters = new DynamicParameters();
            // Parameters is optional; null means the command runs without any.
            if (configuration.Parameters != null)
            {
                foreach (var item in configuration.Parameters)
                {
                    parameters.Add(item.Name, item.Value);
                }
            }

            // Dapper opens a closed connection for the call and ties closing it to disposing the
            // reader, so the caller must dispose what it gets back. The 180 is the command timeout
            // in seconds.
            return
                ((IDbConnection)this.DbConnection).ExecuteReaderAsync(
                    configuration.CommandText,
                    parameters,
                    null,
                    180,
                    configuration.CommandType ?? CommandType.Text);
        }
    }
}
