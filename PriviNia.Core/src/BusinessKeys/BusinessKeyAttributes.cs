using System;

namespace PriviNia.Core.BusinessKeys
{
    /// <summary>
    /// Marks a conformed property that is always part of its table's business key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class AlwaysABusinessKeyAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a conformed property that is never part of its table's business key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NotABusinessKeyAttribute : Attribute
    {
    }
}
