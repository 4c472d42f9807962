// Stand-in for the EF6 mapping-metadata library (namespace EntityFramework.Metadata), which no
// registry serves. Reads the mapping of one entity type from the context's EF6 MetadataWorkspace.
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Mapping;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Linq;

namespace EntityFramework.Metadata
{
    internal class PropertyMap : IPropertyMap
    {
        public string PropertyName { get; set; }
        public string ColumnName { get; set; }
        public Type Type { get; set; }
        public bool IsPk { get; set; }
        public bool IsFk { get; set; }
        public bool IsNavigationProperty { get; set; }
        public string NavigationPropertyName { get; set; }
        public IPropertyMap NavigationProperty { get; set; }
        public string ForeignKeyPropertyName { get; set; }
    }

    internal class EntityMap<TEntity> : IEntityMap<TEntity>
    {
        public Type Type { get; set; }
        public string TableName { get; set; }
        public string Schema { get; set; }
        public IPropertyMap[] Properties { get; set; }
        public IPropertyMap[] Pks => Properties.Where(p => p.IsPk).ToArray();
        public IPropertyMap this[string propertyName] => Prop(propertyName);
        public IPropertyMap Prop(string propertyName) => Properties.FirstOrDefault(p => p.PropertyName == propertyName);
    }

    internal static class EntityMapReader
    {
        public static EntityMap<TEntity> Read<TEntity>(DbContext context, Type type)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            if (type == null) throw new ArgumentNullException(nameof(type));

            var workspace = ((IObjectContextAdapter)context).ObjectContext.MetadataWorkspace;
            workspace.LoadFromAssembly(type.Assembly);
            var objectItems = (ObjectItemCollection)workspace.GetItemCollection(DataSpace.OSpace);
            var objectType = workspace.GetItems<EntityType>(DataSpace.OSpace).SingleOrDefault(e => objectItems.GetClrType(e) == type);
            if (objectType == null)
                throw new InvalidOperationException($"Type {type.FullName} is not mapped by {context.GetType().Name}.");
            var entityType = (EntityType)workspace.GetEdmSpaceType(objectType);

            // The type itself first, then its base types: a derived table's mapping wins.
            var hierarchy = new List<EntityTypeBase>();
            for (EntityTypeBase t = entityType; t != null; t = t.BaseType as EntityTypeBase)
                hierarchy.Add(t);

            var fragments = workspace.GetItems<EntityContainerMapping>(DataSpace.CSSpace)
                                     .SelectMany(c => c.EntitySetMappings)
                                     .SelectMany(s => s.EntityTypeMappings)
                                     .Select(m => new { m, rank = m.EntityTypes.Concat(m.IsOfEntityTypes).Select(t => hierarchy.IndexOf(t)).Where(i => i >= 0).DefaultIfEmpty(-1).Min() })
                                     .Where(x => x.rank >= 0)
                                     .OrderBy(x => x.rank)
                                     .SelectMany(x => x.m.Fragments)
                                     .ToList();
            if (!fragments.Any())
                throw new InvalidOperationException($"Type {type.FullName} has no table mapping.");

            var columns = new Dictionary<string, string>();
            foreach (var fragment in fragments)
                AddColumns(fragment.PropertyMappings, string.Empty, columns);

            var properties = new List<PropertyMap>();
            foreach (var property in entityType.Properties)
            {
                if (property.IsComplexType)
                {
                    foreach (var column in columns.Where(c => c.Key.StartsWith(property.Name + ".")))
                        properties.Add(new PropertyMap { PropertyName = column.Key, ColumnName = column.Value, Type = ClrPropertyType(type, column.Key) });
                    continue;
                }

                columns.TryGetValue(property.Name, out var columnName);
                properties.Add(new PropertyMap
                {
                    PropertyName = property.Name,
                    ColumnName = columnName,
                    Type = ClrPropertyType(type, property.Name),
                    IsPk = entityType.KeyMembers.Contains(property)
                });
            }

            foreach (var navigation in entityType.NavigationProperties)
            {
                var foreignKey = navigation.GetDependentProperties().FirstOrDefault();
                var navigationMap = new PropertyMap
                {
                    PropertyName = navigation.Name,
                    Type = ClrPropertyType(type, navigation.Name),
                    IsNavigationProperty = true,
                    ForeignKeyPropertyName = foreignKey?.Name
                };
                foreach (var keyMap in properties.Where(p => navigation.GetDependentProperties().Any(d => d.Name == p.PropertyName)).ToList())
                {
                    keyMap.IsFk = true;
                    keyMap.NavigationPropertyName = navigation.Name;
                    keyMap.NavigationProperty = navigationMap;
                }
                properties.Add(navigationMap);
            }

            var table = fragments.First().StoreEntitySet;
            return new EntityMap<TEntity>
            {
                Type = type,
                TableName = table.Table ?? table.Name,
                Schema = table.Schema,
                Properties = properties.ToArray<IPropertyMap>()
            };
        }

        private static void AddColumns(IEnumerable<PropertyMapping> mappings, string prefix, IDictionary<string, string> columns)
        {
            foreach (var mapping in mappings)
            {
                if (mapping is ScalarPropertyMapping scalar)
                {
                    if (!columns.ContainsKey(prefix + scalar.Property.Name))
                        columns[prefix + scalar.Property.Name] = scalar.Column.Name;
                }
                else if (mapping is ComplexPropertyMapping complex)
                {
                    foreach (var typeMapping in complex.TypeMappings)
                        AddColumns(typeMapping.PropertyMappings, prefix + complex.Property.Name + ".", columns);
                }
            }
        }

        private static Type ClrPropertyType(Type type, string path)
        {
            foreach (var name in path.Split('.'))
                type = type?.GetProperty(name)?.PropertyType;
            return type;
        }
    }
}
