/*
 * Lists the Vista company numbers the configuration must supply; the setting is marked as
 * required.
 */
using PriviNia.Core.ApiSystemModels.Attributes;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Vista.ConfigModels
{
	public class GroupConfigurationSetUp
	{
		[Required]
		[RequiredConfiguration]
		[Description("Enter Vista Company values for the Vista App.")]
		public int[] DefaultCompanies { get; set; }
	}
}
