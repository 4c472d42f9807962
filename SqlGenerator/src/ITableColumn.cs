/*
 * Maps one entity property to a database column and its .NET type.
 */
using System;

namespace SqlGenerator
{
    public interface ITableColumn
    {
        string PropertyName { get; }
        string ColumnName { get; }
        Type ColumnType { get; }
    }
}
