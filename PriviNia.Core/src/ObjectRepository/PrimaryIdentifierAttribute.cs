/*
 * Property-level marker attribute with no data; it only flags a property.
 */
using System;
namespace PriviNia.Core.ObjectRepository
{
    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryIdentifierAttribute : Attribute
    {
        public PrimaryIdentifierAttribute()
        {
        }
    }
}
