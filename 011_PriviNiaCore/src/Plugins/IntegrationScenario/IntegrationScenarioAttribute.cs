using System;
using System.ComponentModel.Composition;
using PriviNia.Core.Plugins.ServiceRunner;

namespace PriviNia.Core.Plugins.IntegrationScenario
{
    /// <summary>
    /// Exports the class as IServiceRunner and carries the name and config type as MEF metadata.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    [MetadataAttribute]
    public class IntegrationScenarioAttribute : ExportAttribute, IIntegrationScenarioMetadata
    {
        public IntegrationScenarioAttribute(string name, Type configType) : base(typeof(IServiceRunner))
        {
            Name = name;
            ConfigType = configType;
        }

        public Type ConfigType { get; }

        public string Name { get; }
    }
}
