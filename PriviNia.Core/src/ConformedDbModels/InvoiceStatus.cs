/*
 * Names an invoice's state; Open is zero and so is the default.
 */
namespace PriviNia.Core.ConformedDbModels
{
	public enum InvoiceStatus
	{
		Open = 0,
		Posted = 1,
		Deleted = 2
	}
}
