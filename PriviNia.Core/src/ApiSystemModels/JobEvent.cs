/*
 * Job events with explicit values 0 to 3 in declaration order.
 */
namespace PriviNia.Core.ApiSystemModels
{
	public enum JobEvent
	{
		Failed = 0,
		NeverStarted = 1,
		LoggedError = 2,
		LoggedCritical = 3,
	}
}
