/*
 * Base for objects that stand in for a table: every ITable member forwards to the table given at
 * construction. That table is checked by Contracts.EnsureNotNull and cannot be replaced
 * afterwards. The generic form adds the ITable<TEntity> marker but no members or checks of its
 * own.
 */
namespace SqlGenerator.FieldRelationships.Joins
{
    public abstract class TableContainer<TEntity> : TableContainer, ITable<TEntity>
        where TEntity : class
    {
        protected TableContainer(ITable table) : base(table)
        {
        }
    }

    public abstract class TableContainer : ITable
    {
        public ITable Table { get; }

        protected TableContainer(ITable table)
        {
            Contracts.EnsureNotNull(table);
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
        public System.Type EntityType => Table.EntityType;
        public ITableColumn[] Columns => Table.Columns;
        public TableType TableType => Table.TableType;
    }
}
