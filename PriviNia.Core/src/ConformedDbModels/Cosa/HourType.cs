/*
 * Classifies hours by rate multiplier or by kind of leave; x1 is zero and so is the default.
 */
namespace PriviNia.Core.ConformedDbModels.Cosa
{
	public enum HourType
	{
		x1 = 0,
		x15 = 1,
		x2 = 2,
		Vacation = 3,
		Sick = 4,
		Holiday = 5,
		Other = 6
	}
}
