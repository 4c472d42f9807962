/*
 * Class-level attribute that pairs a component config class with a name string and an
 * IntegrationConfigHack.Datatype value, both fixed at construction and read-only afterwards.
 */
using System;

namespace PriviNia.Core.Integrations
{
    [AttributeUsage(AttributeTargets.Class)]
    public class IntegrationConfigAttribute : System.Attribute
    {
        public string Name { get; }

        public IntegrationConfigHack.Datatype Datatype { get; }

        public IntegrationConfigAttribute(string name, IntegrationConfigHack.Datatype datatype)
        {
            Name = name;
            Datatype = datatype;
        }
    }
}
