/*
 * Tags a property with a type it configures; AllowMultiple lets one property name several types.
 */
using System;

namespace PriviNia.Core.ConfigModels.Synchronizer
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class ConfigurationForAttribute : Attribute
    {
        public Type Type { get; }
        public ConfigurationForAttribute(Type type)
        {
            Type = type;
        }
    }
}
