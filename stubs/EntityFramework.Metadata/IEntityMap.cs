// Stand-in for the EF6 mapping-metadata library (namespace EntityFramework.Metadata), which no
// registry serves: how an entity type maps to its table and columns.
using System;

namespace EntityFramework.Metadata
{
    public interface IEntityMap
    {
        Type Type { get; }
        string TableName { get; }
        string Schema { get; }
        /// <summary>Every mapped property, navigation properties included.</summary>
        IPropertyMap[] Properties { get; }
        IPropertyMap[] Pks { get; }
        /// <summary>The property of that name, or null when the entity has none.</summary>
        IPropertyMap this[string propertyName] { get; }
        IPropertyMap Prop(string propertyName);
    }

    public interface IEntityMap<TEntity> : IEntityMap
    {
    }
}
