/*
 * Keys a customer custom-field record by Customer, its only property.
 */
namespace PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline
{
	public class ArmMasterCustomerCustomFieldsTm
	{
		[UniqueIdentifier]
		public string Customer { get; set; }
	}
}
