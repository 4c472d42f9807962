/*
 * Names the table an attachment belongs to. Values start at zero, so Submittal is the default.
 */
namespace PriviNia.Core.ConformedDbModels
{
	public enum AttachmentTableReference
	{
		Submittal = 0,
		RequestForInformation = 1,
		RFIResponse = 2,
		Issue = 3,
		Sheet = 4
	}
}
