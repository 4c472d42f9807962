/*
 * Describes how the Generic Connector pulls data from a database: the inherited connection
 * settings plus a list of queries. Each query carries the object name it uploads as and the key
 * columns that decide uniqueness for differential uploads.
 */
using Connector.DbConnection;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.GenericConnector.ConfigModels
{
    public class DatabaseConfig : DbConnectionFactoryConfig
    {
        [Description("The queries used to pull data from the Generic Connector.")]
        public DatabaseQueryConfig[] QueryConfigs { get; set; }
    }

    public class DatabaseQueryConfig : DbDataConnectionQueryConfig
    {
        [Description("The name of the object being uploaded. Must have a matching entry in the Generic Connector Upload Processor.")]
        public string ObjectName { get; set; }

        [Description("Column names that should be used to determine uniqueness when differential uploading is in use.")]
        public string[] Keys { get; set; }
    }
}
