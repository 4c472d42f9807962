using System;

namespace Connector.Core
{
    /// <summary>
    /// One field (column) of a data schema.
    /// </summary>
    public interface IDataSchemaField
    {
        /// <summary>
        /// Gets the field name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the CLR type of the field's values.
        /// </summary>
        Type Type { get; }

        /// <summary>
        /// Gets whether the field is (part of) the primary key.
        /// </summary>
        bool IsPrimaryKey { get; }
    }
}
