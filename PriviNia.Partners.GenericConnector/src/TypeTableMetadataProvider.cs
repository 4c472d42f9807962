using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.GenericConnector
{
    /// <summary>
    /// Table metadata read off a type alone, before any table or context model exists: the table
    /// name comes from the name provider (by the type's name), each mapped property is a column of
    /// its own name, and the [Key] properties are the primary key.
    /// </summary>
    public class TypeTableMetadataProvider : ITableMetadataProvider
    {
        public ITableNameProvider TableNameProvider { get; }

        public TypeTableMetadataProvider(ITableNameProvider tableNameProvider)
        {
            TableNameProvider = tableNameProvider ?? throw new ArgumentNullException(nameof(tableNameProvider));
        }

        public ITableMetadata GetTableMetadata(Type type) => new TypeTableMetadata(type, TableNameProvider.GetTableName(type.Name));

        private class TypeTableMetadata : ITableMetadata
        {
            public TypeTableMetadata(Type entityType, string tableName)
            {
                EntityType = entityType;
                TableName = tableName;
            }

            public Type EntityType { get; }
            public string SchemaName => "dbo";
            /// <summary>The database is the one the caller connects to, so none is named.</summary>
            public string DatabaseName => null;
            public string TableName { get; }

            public string[] PrimaryKeyColumnNames => EntityType.GetProperties().Where(p => Attribute.IsDefined(p, typeof(KeyAttribute))).Select(p => p.Name).ToArray();

            public ITableColumnMetadata GetColumnInfo(string propertyName)
            {
                var property = EntityType.GetProperty(propertyName);
                return property == null || Attribute.IsDefined(property, typeof(NotMappedAttribute))
                    ? null
                    : new TableColumnMetadata(property.Name, property.Name, property.PropertyType);
            }

            public ITableColumnMetadata[] GetColumnInfo() => EntityType.GetProperties().Select(p => GetColumnInfo(p.Name)).Where(c => c != null).ToArray();
        }
    }
}
