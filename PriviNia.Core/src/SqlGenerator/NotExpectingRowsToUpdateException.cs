/*
 * Raised when an update that should touch no rows touched some, reporting the count.
 */
using System;

namespace PriviNia.Core.SqlGenerator
{
    public class NotExpectingRowsToUpdateException : Exception
	{
		public NotExpectingRowsToUpdateException(int actual)
			:base($"The update SQL ran successfully, but we did not expect to update any rows. Actual: {actual}.")
		{
		}
	}
}
