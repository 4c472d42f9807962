namespace PriviNia.Core.Plugins.ServiceRunner
{
	/// <summary>
	/// A service that runs repeatedly on a interval.
	/// </summary>
	public interface IRecurringServiceRunner : IServiceRunner
	{
		/// <summary>
		/// Gets the interval in which the service should run another time, in seconds.
		/// </summary>
		int IntervalInSeconds { get; }
	}
}
