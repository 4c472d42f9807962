/*
 * Event outcome: Complete, or Requeue, which is marked obsolete.
 */
using System;

namespace PriviNia.Core.SystemInterface
{
	public enum EventProcessingOutcomeType
	{
		Complete,
		[Obsolete("This doesn't make any sense.")]
		Requeue
	}
}
