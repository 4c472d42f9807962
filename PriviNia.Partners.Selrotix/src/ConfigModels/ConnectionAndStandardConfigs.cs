/*
 * System-level settings that bundle the required SQL Server connection, the company and group
 * defaults, upload notifications, a fallback attachment database name and the deletion-audit
 * switch. It derives from SystemConfigBase, so it fits the shared system configuration handling.
 */
using PriviNia.Core.ApiSystemModels.Attributes;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ConfigModels.Connections;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using System;
using System.Linq;

namespace PriviNia.Partners.Selrotix.ConfigModels
{
    public class ConnectionAndStandardConfigs
        : SystemConfigBase
    {
        [Title("Viewpoint database connection string")]
        [RequiredConfiguration]
        [Required]
        [Description("Connection String details for the Viewpoint database.")]
        public SQLServerConnectionConfig ConnectionConfig { get; set; }

        /// <summary>
        /// Carries no Required attributes itself; the required default company sits inside
        /// GroupConfigurationSetUp.
        /// </summary>
        public GroupConfigurationSetUp GroupConfigs { get; set; }

        [Title("Notification Configuration")]
        [Required]
        public ViewpointUploadNotificationConfig NotificationConfig { get; set; }

        [Title("Attachment Database Name")]
        [Description("Generally we can infere this from the Viewpoint Attachment configuration however if it is not present in the Viewpoint Attachment config we will use this value.")]
        public string AttachmentDatabaseName { get; set; }

        /// <summary>
        /// Off by default, so deleted records are not read unless this is turned on.
        /// </summary>
        [Title("Audit Viewpoint Deletions")]
        [Description("If this is enabled we will read deleted records from the customers Viewpoint Database and place them in a deleted history table. This deleted meta-data can then be accessed by outside systems on what to do with deleted records.")]
        public bool AuditViewpointDeletions { get; set; } = false;
    }
}
