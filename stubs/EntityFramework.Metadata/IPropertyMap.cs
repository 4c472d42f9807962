// Stand-in for the EF6 mapping-metadata library (namespace EntityFramework.Metadata), which no
// registry serves: how one entity property maps to its column.
using System;

namespace EntityFramework.Metadata
{
    public interface IPropertyMap
    {
        /// <summary>Property name; a property of a complex type is named Outer.Inner.</summary>
        string PropertyName { get; }
        /// <summary>Column name; null for a navigation property.</summary>
        string ColumnName { get; }
        Type Type { get; }
        bool IsPk { get; }
        bool IsFk { get; }
        bool IsNavigationProperty { get; }
        /// <summary>For a foreign key property: the navigation property it backs.</summary>
        string NavigationPropertyName { get; }
        IPropertyMap NavigationProperty { get; }
        /// <summary>For a navigation property: the foreign key property behind it.</summary>
        string ForeignKeyPropertyName { get; }
    }
}
