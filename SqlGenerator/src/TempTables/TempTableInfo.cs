/*
 * Describes a temp table as ITable metadata: the alias and table name are the same random GUID,
 * database and schema are empty, there are no key columns or column entries, and column names
 * equal property names.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace SqlGenerator.TempTables
{
    public class TempTableInfo : ITable
    {
        public TempTableInfo(Type tempTableType)
        {
            // Format N gives 32 hex digits without hyphens, which FullyQualifiedName then wraps as
            // [#name].
            TableAlias = Guid.NewGuid().ToString("N");
            TableName = TableAlias;
            EntityType = tempTableType;
        }

        public string TableName { get; private set; }
        public string TableAlias { get; private set; }
        public string DatabaseName => string.Empty;
        public string Schema => string.Empty;
        public string[] PrimaryKeyColumns => Enumerable.Empty<string>()
                                                       .ToArray();

        public string GetColumnName(string propertyName)
        {
            return propertyName;
        }
        public Type EntityType { get; }
        public ITableColumn[] Columns => Array.Empty<ITableColumn>();

        public TableType TableType => TableType.Temp;
    }

    /// <summary>
    /// The typed form records TEntity as EntityType so the object can also serve as
    /// ITable&lt;TEntity&gt;.
    /// </summary>
    public class TempTableInfo<TEntity> : TempTableInfo, ITable<TEntity> where TEntity : class
    {
        public TempTableInfo() : base(typeof(TEntity))
        {

        }
    }
}
