namespace Connector.Core
{
    /// <summary>
    /// Describes one kind of object: its name, the table it maps to and its fields.
    /// </summary>
    public interface IDataSchema
    {
        /// <summary>
        /// Gets the schema (object) name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the table name, if any.
        /// </summary>
        string TableName { get; }

        /// <summary>
        /// Gets the fields.
        /// </summary>
        IDataSchemaField[] Fields { get; }
    }
}
