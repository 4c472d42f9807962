/*
 * Lists notification categories and declares an upload notification config that offers only the
 * two mapping-failure categories for NotifyMeOf.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.Viewpoint
{
	public enum NotificationCat
	{
		ProjectManagerMappingFailures,
		EquipmentDealerMappingFailures,
		ApInserts,
		ArInserts,
		MatJobCostInserts,
		EquipJobCostInserts
	}
}

namespace PriviNia.Partners.Viewpoint.ConfigModels
{
	public class ViewpointUploadNotificationConfig : NotificationConfigBase
	{
		[TitleAttribute("Notify Me Of:")]
		[Description("Select the types of notification you would like to recieve")]
		[Items(new string[] { nameof(NotificationCat.ProjectManagerMappingFailures), nameof(NotificationCat.EquipmentDealerMappingFailures) })]
		public override string[] NotifyMeOf { get; set; }
	}
}
