/*
 * Describes a named data shape and its table, checking arguments when constructed so every
 * instance has a non-blank name and at least one field.
 */
using Connector.Core;
using System;

namespace Connector
{
    /// <inheritdoc />
    public class DataSchema : IDataSchema
    {
        /// <inheritdoc />
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public DataSchema(string name, IDataSchemaField[] fields, string tableName)
        {
            // The null check runs first so that fields.Length below cannot throw; tableName is
            // never checked and may be null or blank.
            if (fields == null)
            {
                throw new ArgumentNullException(nameof(fields));
            }

            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(name));
            }

            // For example, an empty IDataSchemaField array throws here even when name and
            // tableName are valid.
            if (fields.Length == 0)
            {
                throw new ArgumentException("Value cannot be an empty collection.", nameof(fields));
            }

            Name = name;
            Fields = fields;
            TableName = tableName;
        }

        /// <inheritdoc />
        public string Name { get; }

        /// <inheritdoc />
        public string TableName { get; }

        /// <inheritdoc />
        public IDataSchemaField[] Fields { get; }
    }
}
