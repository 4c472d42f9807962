/*
 * Exposes an Entity Framework entity type as an ITable, reading columns and primary key from the
 * context's mapping metadata. That mapping is fetched lazily once and reused. Schema and table
 * name are asked of the context on each access. The generic subclass only fixes the entity type
 * from its type argument.
 */
using System;
using System.Data.Entity;
using System.Linq;
using EntityFramework.Metadata;
using EntityFramework.Metadata.Extensions;
using SqlGenerator.Extensions;

namespace SqlGenerator
{
    public class EntityTable : ITable
    {
        private IEntityMap _entityMap;
        private readonly string _tableAlias;

        public EntityTable(DbContext context, Type entityType, string tableAlias = null)
        {
            Context = context;
            EntityType = entityType;
            DbSet = Context.Set(entityType);
            // Without an explicit alias a fresh GUID string is used, so two tables created without
            // aliases never share one.
            _tableAlias = tableAlias ?? Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Fetched from the context on first access and cached for the life of this instance.
        /// </summary>
        private IEntityMap EntityMap => _entityMap ?? (_entityMap = Context.Db(EntityType));

        public DbContext Context { get; private set; }
        public Type EntityType { get; private set; }
        public DbSet DbSet { get; private set; }

        public string ConnectionString => Context.Database.Connection.ConnectionString;

        public string TableAlias => _tableAlias ?? TableName;

        public string DatabaseName => Context.Database.Connection.Database;
        public string Schema => Context.Schema(EntityType);
        public string TableName => Context.TableName(EntityType);
        /// <summary>
        /// Builds a new array on each access, with one TableColumn per mapped property.
        /// </summary>
        public ITableColumn[] Columns => EntityMap.Properties.Select(p => new TableColumn(p.PropertyName, p.ColumnName, p.Type)).ToArray();
        public TableType TableType => TableType.Normal;
        public string[] PrimaryKeyColumns => EntityMap.Properties.Where(p => p.IsPk).Select(p => p.ColumnName).ToArray();
        public string GetColumnName(string propertyName)
        {
            var matchingProperty = EntityMap[propertyName];
            // Fails when the mapping has no entry for the property, for example an unmapped or
            // misspelt name.
            if (matchingProperty == null) throw new InvalidOperationException("Property " + propertyName + " has no matching column information. Do you have your EF models configured correctly?");
            return matchingProperty.ColumnName;
        }
    }

    public class EntityTable<TEntity> : EntityTable, ITable<TEntity> where TEntity : class
    {
        public EntityTable(DbContext context, string tableAlias = null) : base(context, typeof(TEntity), tableAlias) { }
    }
}
