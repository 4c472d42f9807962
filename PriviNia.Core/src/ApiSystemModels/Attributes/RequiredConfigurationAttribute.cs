/*
 * Marker attribute that can only be placed on properties and carries no data of its own.
 */
using System;

namespace PriviNia.Core.ApiSystemModels.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class RequiredConfigurationAttribute : Attribute
    {
        public RequiredConfigurationAttribute()
        {
        }
    }
}
