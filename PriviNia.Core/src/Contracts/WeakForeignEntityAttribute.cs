using System;

namespace PriviNia.Core.Contracts
{
    /// <summary>
    /// Marks a property that holds the key of another record type without a mapped foreign key:
    /// the record it refers to is the ForeignEntityType whose ForeignEntityKeyProperty holds the
    /// same value. An uploader resolves it to the navigation property of that type on the target
    /// (the one named TargetNavigationProperty, when given).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class WeakForeignEntityAttribute : Attribute
    {
        public WeakForeignEntityAttribute(Type foreignEntityType, string foreignEntityKeyProperty = "Id")
        {
            ForeignEntityType = foreignEntityType;
            ForeignEntityKeyProperty = foreignEntityKeyProperty;
        }

        public Type ForeignEntityType { get; }

        public string ForeignEntityKeyProperty { get; }

        public string TargetNavigationProperty { get; set; }
    }
}
