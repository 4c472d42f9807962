/*
 * Describes a mapped table: name, alias, database, schema, key columns, entity type, columns and
 * table kind, plus the mapping from property names to column names.
 */
using System;

namespace SqlGenerator
{
    public interface ITable
    {
        string TableName { get; }
        string TableAlias { get; }
        string DatabaseName { get; }
        string Schema { get; }
        string[] PrimaryKeyColumns { get; }
        string GetColumnName(string propertyName);
        Type EntityType { get; }
        ITableColumn[] Columns { get; }
        TableType TableType { get; }
    }
}
