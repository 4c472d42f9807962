/*
 * Turns an Entity Framework entity map into table metadata: the schema, the table, the primary key
 * columns and column details for each property, tagged with the database name passed to the
 * constructor. Column details come from reflecting over the entity's CLR properties, keeping the
 * simple ones that are not marked NotMapped, and looking each one up in the map.
 */
using System.Data.Entity;
using System.Linq;
using EntityFramework.Metadata;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Core.Extensions;
using System.Data.SqlClient;
using System.Data;
using System;
using ChangeAndDeletionTooling;
using EntityFramework.Metadata.Extensions;

namespace PriviNia.Core.RecordProcessor
{
    public class EntityTableMetadata : ITableMetadata
    {
        public IEntityMap EntityMap { get; }
        public EntityTableMetadata(IEntityMap entityMap, string databaseName)
        {
            if (entityMap == null) throw new ArgumentNullException(nameof(entityMap));
            if (String.IsNullOrWhiteSpace(databaseName)) throw new ArgumentException("Value cannot be null or whitespace.", nameof(databaseName));
            EntityMap = entityMap;
            DatabaseName = databaseName;
        }

        public Type EntityType => EntityMap.Type;
        public string SchemaName => EntityMap.Schema;
        public string DatabaseName { get; }
        public string TableName => EntityMap.TableName;

        public ITableColumnMetadata GetColumnInfo(string propertyName)
        {
            // Returns null when the map has no entry for the property, so callers must be ready
            // for a missing column.
            var propMap = EntityMap.Prop(propertyName);
            if (propMap == null) return null;

            return new TableColumnMetadata(propertyName, propMap.ColumnName, propMap.Type);
        }

        public string[] PrimaryKeyColumnNames => EntityMap.Pks.Select(p => p.ColumnName).ToArray();
        public ITableColumnMetadata[] GetColumnInfo()
        {
            // NotMapped and non-simple properties are dropped before the lookup. Any remaining
            // property the map does not know gets null from the single-property overload and is
            // filtered out, so the array holds only mapped columns.
            return EntityMap.Type.GetProperties()
                .Where(p => !Attribute.IsDefined(p, typeof(NotMappedAttribute)) &&
                p.PropertyType.IsSimpleType())
                .ToArray()
                .Select(p => GetColumnInfo(p.Name))
                .Where(c => c != null)
                .ToArray();
        }
    }
}
