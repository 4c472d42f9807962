/*
 * Immutable record pairing an entity property name with its database column name and CLR type; it
 * can only be created inside the library.
 */
using System;

namespace SqlGenerator
{
    public class TableColumn : ITableColumn
    {
        internal TableColumn(string propertyName, string columnName, Type columnType)
        {
            PropertyName = propertyName;
            ColumnName = columnName;
            ColumnType = columnType;
        }

        public string PropertyName { get; }
        public string ColumnName { get; }
        public Type ColumnType { get; }
    }
}
