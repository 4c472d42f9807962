/*
 * Describes one column by name, CLR type and primary-key flag, rejecting a null type or a blank
 * name when constructed.
 */
using Connector.Core;
using System;

namespace Connector
{
    /// <inheritdoc />
    public class DataSchemaField : IDataSchemaField
    {
        /// <inheritdoc />
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public DataSchemaField(string name, Type type, bool isPrimaryKey)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(name));
            }

            // Name and Type keep public setters, so later assignments bypass these checks; only
            // IsPrimaryKey is fixed after construction.
            Name = name;
            Type = type;
            IsPrimaryKey = isPrimaryKey;
        }

        /// <inheritdoc />
        public string Name { get; set; }

        /// <inheritdoc />
        public Type Type { get; set; }

        /// <inheritdoc />
        public bool IsPrimaryKey { get; }
    }
}
