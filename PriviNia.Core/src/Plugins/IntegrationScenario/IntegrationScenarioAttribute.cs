using System;
using System.ComponentModel.Composition;

namespace PriviNia.Core.Plugins.IntegrationScenario
{
    /// <summary>
    /// Exports the class as IIntegrationScenario and carries the name and config type as MEF
    /// metadata.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    [MetadataAttribute]
    public class IntegrationScenarioAttribute : ExportAttribute, IIntegrationScenarioMetadata
    {
        public IntegrationScenarioAttribute(string name, Type configType) : base(typeof(IIntegrationScenario))
        {
            Name = name;
            ConfigType = configType;
        }

        public Type ConfigType { get; }

        public string Name { get; }
    }
}
