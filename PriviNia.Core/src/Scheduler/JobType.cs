/*
 * Distinguishes service jobs from flow jobs; Service is zero and so is the default.
 */
namespace PriviNia.Core.Scheduler
{
	public enum JobType
	{
		Service = 0,
		Flow = 1
	}
}
