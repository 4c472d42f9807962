using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Core.Plugins;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PriviNia.Core.ApiSystemModels
{
    /// <summary>
    /// SystemConfiguration of an association of an Organization,
    /// a System, and the configuration (which is *flex payload JSON) for
    /// a co-existence of such as a) an organization, b) a system c) a flex config
    /// </summary>
	public class SystemConfiguration : IConfigurable
	{
		public int Id { get; set; }

		/// <summary>
		/// Raw JSON whose shape depends on the system; it is read back through ConfigurationAs.
		/// </summary>
		public string Configuration { get; set; }

		[NotMapped]
		public string ConfigurationJson
		{
			get { return Configuration; }
		}

		[ForeignKey("Organization_Id")]
		public Organization Organization { get; set; }

		/// <summary>
		/// Together with System_Id (order 2) this forms a unique index, so each organisation has at
		/// most one configuration per system.
		/// </summary>
		[IndexAttribute("IX_SystemConfig_System_Organization", 1, IsUnique = true)]
		public int Organization_Id { get; set; }

		public Guid? ConnectionId { get; set; }

		[ForeignKey("System_Id")]
		public System System { get; set; }

		[Index("IX_SystemConfig_System_Organization", 2, IsUnique = true)]
		public int System_Id { get; set; }

	    /// <summary>
	    /// The last modified user
	    /// </summary>
	    [ForeignKey("LastModifiedBy_Id")]
	    public ApplicationUser LastModifiedBy { get; set; }

	    public string LastModifiedBy_Id { get; set; }

        public object ConfigurationAs(Type type)
		{
			// Null, empty or whitespace configuration returns null rather than throwing; malformed
			// JSON still throws from the deserialiser.
			if (!string.IsNullOrWhiteSpace(ConfigurationJson))
			{
				return JsonConvert.DeserializeObject(Configuration, type);
			}
			return null;
		}

		public T ConfigurationAs<T>() where T : class
		{
			if (!string.IsNullOrWhiteSpace(ConfigurationJson))
			{
				return JsonConvert.DeserializeObject<T>(Configuration);
			}
			return null;
		}
	}
}
