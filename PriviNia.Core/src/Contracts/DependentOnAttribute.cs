using System;

namespace PriviNia.Core.Contracts
{
    /// <summary>
    /// Names a record type that must be copied or synced before the type that carries the attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class DependentOnAttribute : Attribute
    {
        public Type DependentOnType { get; }

        public DependentOnAttribute(Type dependentOnType)
        {
            DependentOnType = dependentOnType;
        }
    }
}
