/*
 * Pairs a row array with the schema fields that describe it, storing both exactly as passed and
 * without checks.
 */
using Connector.Core;

namespace Connector
{
    /// <inheritdoc />
    public class DataResultSet : IDataResultSet
    {
        /// <inheritdoc />
        public DataResultSet(object[] data, IDataSchemaField[] schemaFields)
        {
            Data = data;
            SchemaFields = schemaFields;
        }

        /// <inheritdoc />
        public object[] Data { get; }

        /// <inheritdoc />
        public IDataSchemaField[] SchemaFields { get; }
    }
}
