/*
 * Declares a marker attribute that holds no data and can be placed only on classes.
 */
using System;
using System.Runtime.CompilerServices;

namespace PriviNia.Core.RecordProcessor
{
    [AttributeUsage(AttributeTargets.Class)]
    public class NotASystemObjectAttribute : Attribute
    {
        public NotASystemObjectAttribute()
        {
        }
    }
}
