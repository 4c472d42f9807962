/*
 * Holds the connection settings for a Sage 100 system, with attributes that give each setting a
 * title or description and flag the connection string as sensitive.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Sage100.ConfigModels
{
    public class Sage100SystemConfig: SystemConfigBase, ISystemInterfaceConfig
    {
        [Title("Sage 100 Database connection string")]
        [SensitiveData]
        public string ConnectionString { get; set; } = null;

        [Title("System Interface Configuration")]
        public SystemInterfaceConfig SystemInterfaceConfig { get; set; }

        /// <summary>
        /// Path prefix under which attachment files are expected; null until configured.
        /// </summary>
        [Title("Attachment Base Directory")]
        [Description("The base directory where attachments are stored. E.g. C:\\Sage100Con\\Company\\<company_name>\\Files\\")]
        public string AttachmentBaseDirectory { get; set; } = null;
    }
}
