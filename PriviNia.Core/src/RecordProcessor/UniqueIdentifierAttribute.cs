/*
 * Attribute applicable only to properties, carrying a CanBeNull flag and an integer Order, which
 * default to false and zero.
 */
namespace PriviNia.Core.RecordProcessor
{
    using System;

    [AttributeUsage(AttributeTargets.Property)]
    public class UniqueIdentifierAttribute : Attribute
    {
        public UniqueIdentifierAttribute()
        {
        }

        public bool CanBeNull { get; set; }

        public int Order { get; set; }
    }
}
