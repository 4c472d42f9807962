using System;
using System.ComponentModel.Composition;

namespace PriviNia.Core.Plugins.UniversalRequestHandler
{
    /// <summary>
    /// Attribute used in Universal Partner Plugins to mark the IRequestHandlerProvider class
    /// that will be loaded and trigger the plugin.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    [MetadataAttribute]
    public class UniversalRequestHandlerAttribute : ExportAttribute, IUniversalRequestHandlerMetadata
    {
        /// <summary>
        /// Becomes the key in the dictionary built by the bootstrapper; blank names are skipped
        /// there and duplicates are logged and dropped.
        /// </summary>
        public string UniversalHandlerName { get; }
        public string ServiceName { get; }
        /// <summary>
        /// These properties are read by MEF as metadata through IUniversalRequestHandlerMetadata,
        /// so their names must match that interface.
        /// </summary>
        public Type ConfigSchemaType { get; }
        public Type UniversalObjectType { get; }

        /// <summary>
        /// Configuration to specify plugin options
        /// </summary>
        /// <param name="universalName">The universal endpoint this handler will message, used
        /// to create a request {universalName}/{connectorId}.</param>
        /// <param name="serviceName">The service that triggers this handler when it completes. Service must
        /// either be the string name of the service or "*" to be run by all services registered to the connector.</param>
        /// <param name="configSchemaType">The model representing the configuration to be passed to this plugin.</param>
        public UniversalRequestHandlerAttribute(string universalName, string serviceName, Type configSchemaType, Type universalObjectType) : base(typeof(IUniversalPluginRequestHandler))
        {
            // No validation is done here; null or blank names are only filtered when handlers are
            // collected.
            UniversalHandlerName = universalName;
            ServiceName = serviceName;
            ConfigSchemaType = configSchemaType;
            UniversalObjectType = universalObjectType;
        }
    }
}
