/*
 * Classifies payroll by rate multiplier or kind of leave, using the same seven values, 0 to 6, as
 * HourType.
 */
namespace PriviNia.Core.ConformedDbModels
{
	public enum PayrollType
	{
		x1 = 0,
		x1AndAHalf = 1,
		x2 = 2,
		Vacation = 3,
		Sick = 4,
		Holiday = 5,
		Other = 6
	}
}
