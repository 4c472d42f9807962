/*
 * Declares a marker attribute that holds no data and can be placed only on properties.
 */
using System;
using System.Runtime.CompilerServices;

namespace PriviNia.Core.RecordProcessor
{
    [AttributeUsage(AttributeTargets.Property)]
    public class DoNotInsertAttribute : Attribute
    {
        public DoNotInsertAttribute()
        {
        }
    }
}
