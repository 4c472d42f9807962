/*
 * Names the group of jobs a run is ordered after; synchronizers, at zero, are the default.
 */
namespace PriviNia.Core.Scheduler
{
	public enum RunPrerequisites
	{
		AfterAllISynchronizers = 0,
		AfterAllIUploaders = 1,
		AfterAllIDownloaders = 2
	}
}
