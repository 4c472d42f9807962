using System;

namespace PriviNia.Core.SystemInterface
{
	/// <summary>
	/// Communicates the outcome of the queue processor to the application.
	/// </summary>
	public enum QueuedActionHandlerOutcomeType
	{
		/// <summary>
		/// Indicates that an action was processed successfully.
		/// </summary>
		Successful = 0,

		/// <summary>
		/// Indicates that the queued action was processed unsuccessfully.
		/// </summary>
		Failed = 1,

		/// <summary>
		/// Indicates a condition when the presence of a queued action handler no longer makes sense (i.e. has been deprecated).
		/// </summary>
		Terminate = 2,

		/// <summary>
		/// Should not be used - does not correspond to an action status.
		/// </summary>
		[Obsolete("Should not be used - does not correspond to an action status.", true)]
		Bypass = 3,

		/// <summary>
		/// Should not be used - does not correspond to an action status.
		/// </summary>
		[Obsolete("Should not be used - does not correspond to an action status.", true)]
		PreExecuteValidationFailed = 4,
	}
}
