/*
 * Metadata attribute that describes a service runner: the service name, an optional config schema
 * type and an optional system schema type, all exposed through IServiceRunnerMetadata. Unlike the
 * other plugin attributes here, it derives from Attribute and not from ExportAttribute, so it
 * exports nothing by itself.
 */
using System;
using System.ComponentModel.Composition;

namespace PriviNia.Core.Plugins.ServiceRunner
{
    [AttributeUsage(AttributeTargets.Class)]
    [MetadataAttribute]
    public class ServiceRunnerAttribute : Attribute, IServiceRunnerMetadata
    {
        public ServiceRunnerAttribute(string serviceName, Type configSchemaType = null)
        {
            ServiceName = serviceName;
            ConfigSchemaType = configSchemaType;
        }
        /// <summary>
        /// Only this constructor sets SystemSchemaType; through the other constructor it stays
        /// null.
        /// </summary>
        public ServiceRunnerAttribute(string serviceName, Type configSchemaType = null, Type systemSchemaType = null)
        {
            ServiceName = serviceName;
            ConfigSchemaType = configSchemaType;
            SystemSchemaType = systemSchemaType;
        }


        public string ServiceName { get; private set; }

        public Type ConfigSchemaType { get; private set; }

        public Type SystemSchemaType { get; private set; }
    }
}
