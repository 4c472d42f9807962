/*
 * Property attribute with three settings, CanBeNull, CaseSensitive and Order, which default to
 * false, false and zero. The second constructor sets only CaseSensitive.
 */
using System;

namespace PriviNia.Core.RecordProcessor
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UniqueNaturalKeyIdentifierAttribute : Attribute
    {
        public UniqueNaturalKeyIdentifierAttribute()
        { }

        public UniqueNaturalKeyIdentifierAttribute(bool caseSensitive)
        {
            CaseSensitive = caseSensitive;
        }

        public bool CanBeNull { get; set; } = false;
        public bool CaseSensitive { get; set; } = false;
        public int Order { get; set; } = 0;
    }
}
