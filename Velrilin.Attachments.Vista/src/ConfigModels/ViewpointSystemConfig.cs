/*
 * Configuration for the Viewpoint system: the primary and optional attachment database connection
 * strings, the company filter and the system interface settings. The attributes describe each
 * setting for the configuration schema.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.ConfigModels
{
	public class ViewpointSystemConfig : SystemConfigBase, ISystemInterfaceConfig
	{
		[Title("Primary Database Connection String")]
		[SensitiveData]
		public string ConnectionString { get; set; }

		/// <summary>
		/// If this is left blank, attachments are read from files or from the primary database, as
		/// the description states.
		/// </summary>
		[Title("Attachment Database Connection String")]
		[SensitiveData]
		[Description("If attachments are file based or stored in the Primary Database, this connection string MUST be left blank.  Only if the attachments are stored in a database separate from the primary database should this connection string be entered.")]
		public string AttachmentDatabaseOverrideConnectionString { get; set; }

		[Title("Company Filter")]
		public GroupConfigurationSetUp CompanyGroupConfigs { get; set; }

		[Title("System Interface Configuration")]
		public SystemInterfaceConfig SystemInterfaceConfig { get; set; }
	}
}
