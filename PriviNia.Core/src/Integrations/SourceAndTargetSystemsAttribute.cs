/*
 * Class-level attribute that records a source system name and a target system name. Both are set
 * once by the constructor and exposed read-only, and neither string is validated.
 */
using System;

namespace PriviNia.Core.Integrations
{
    [AttributeUsage(AttributeTargets.Class)]
    public class SourceAndTargetSystemsAttribute : Attribute
    {
        public string SourceSystemName { get; }

        public string TargetSystemName { get; }

        public SourceAndTargetSystemsAttribute(string sourceSystemName, string targetSystemName)
        {
            SourceSystemName = sourceSystemName;
            TargetSystemName = targetSystemName;
        }
    }
}
