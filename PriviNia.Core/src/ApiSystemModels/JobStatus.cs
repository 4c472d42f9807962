/*
 * Job states with explicit values that are not consecutive: 5, 9, 10, 20, 30, 40, 50 and 60.
 */
namespace PriviNia.Core.ApiSystemModels
{
	public enum JobStatus
	{
		Queued = 5,
		Starting = 9,
		Started = 10,
		Failed = 20,
		Finished = 30,
		TimedOut = 40,

        Skipped = 50,
        Cancelled = 60
	}
}
