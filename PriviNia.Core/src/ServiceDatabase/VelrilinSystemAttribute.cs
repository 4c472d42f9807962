/*
 * Declares an assembly-only attribute holding a constructor-set name and an optional, settable
 * configuration type.
 */
using System;

namespace PriviNia.Core.ServiceDatabase
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class VelrilinSystemAttribute : System.Attribute
    {
        public string Name { get; }
        /// <summary>
        /// Settable, so usages can supply it as a named argument.
        /// </summary>
        public Type ConfigType { get; set; }

        public VelrilinSystemAttribute(string name)
        {
            Name = name;
        }
    }
}
