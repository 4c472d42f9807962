/*
 * Immutable record that pairs an entity property name with its database column name and the
 * column's CLR type.
 */
using System;

namespace PriviNia.Core.RecordProcessor
{
    public class TableColumnMetadata : ITableColumnMetadata
    {
        public TableColumnMetadata(string propertyName, string columnName, Type columnType)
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
