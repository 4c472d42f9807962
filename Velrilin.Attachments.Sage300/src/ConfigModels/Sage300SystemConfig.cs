/*
 * Describes how to reach one Sage 300 system through a database connection string marked as
 * sensitive, the settings for the XML messaging API, and the system interface settings that
 * ISystemInterfaceConfig requires.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;
using PriviNia.Partners.Sage300Cre.XmlMessagingApi;

namespace Velrilin.Attachments.Sage300.ConfigModels
{
    public class Sage300SystemConfig : SystemConfigBase, ISystemInterfaceConfig
    {
        [SensitiveData]
        [Title("Sage 300 Database connection string")]
        public string ConnectionString { get; set; }

        [Title("Xml Messaging Configuration")]
        public ApiConfig Sage300XmlApiConfig { get; set; }

        public SystemInterfaceConfig SystemInterfaceConfig { get; set; }
    }
}
