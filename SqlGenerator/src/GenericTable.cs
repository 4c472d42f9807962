/*
 * Wraps an untyped ITable as ITable<T> by forwarding every member to the wrapped table. This lets
 * code that needs the typed interface reuse a table obtained by runtime type. The constructor is
 * internal and rejects a null table.
 */
using System;

namespace SqlGenerator
{
    public class GenericTable<T> : ITable<T> where T:class
    {
        public ITable Table { get; }

        internal GenericTable(ITable table)
        {
            if (table == null)
                throw new ArgumentNullException(nameof(table));
            Table = table;
        }

        public string TableName => Table.TableName;
        public string TableAlias => Table.TableAlias;
        public string DatabaseName => Table.DatabaseName;
        public string Schema => Table.Schema;
        public string[] PrimaryKeyColumns => Table.PrimaryKeyColumns;
        public string GetColumnName(string propertyName)
        {
            return Table.GetColumnName(propertyName);
        }
        
        public Type EntityType => Table.EntityType;
        public ITableColumn[] Columns => Table.Columns;
        public TableType TableType => Table.TableType;
    }
}
