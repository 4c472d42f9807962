/*
 * Units for a schedule's interval; Once is zero and so is the default.
 */
namespace PriviNia.Core.Scheduler
{
	public enum IntervalType
	{
		Once = 0,
		Second = 1,
		Minute = 2,
		Hour = 3,
		Day = 4,
		Month = 5,
		Year = 6
	}
}
