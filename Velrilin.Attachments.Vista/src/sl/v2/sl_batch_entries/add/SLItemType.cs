/*
 * Item kinds numbered 1 to 4, so the default value 0 matches no member.
 */
namespace Velrilin.Attachments.Vista.sl.v2.sl_batch_entries.add
{
	public enum SLItemType
	{
		Regular = 1,
		Change = 2,
		BackCharge = 3,
		AddOn = 4,
	}
}
