namespace Connector.Core
{
    /// <summary>
    /// The rows a query returned, with the schema of their fields.
    /// </summary>
    public interface IDataResultSet
    {
        /// <summary>
        /// Gets the rows.
        /// </summary>
        object[] Data { get; }

        /// <summary>
        /// Gets the schema of the rows' fields.
        /// </summary>
        IDataSchemaField[] SchemaFields { get; }
    }
}
