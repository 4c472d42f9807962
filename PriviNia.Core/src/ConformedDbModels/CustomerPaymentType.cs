/*
 * Names how a customer paid, numbered 1 to 4, so zero matches no member.
 */
namespace PriviNia.Core.ConformedDbModels
{
	public enum CustomerPaymentType
	{
		Check = 1,
		CreditCard = 2,
		Electronic = 3,
		Other = 4
	}
}
