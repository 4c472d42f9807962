/*
 * Raised when destination rows would be updated more than once. The message names the table, lists
 * the affected primary keys comma-separated, and points to duplicate joins.
 */
using System;
using System.Collections.Generic;
using SqlGenerator;
using SqlGenerator.Extensions;

namespace PriviNia.Core.SqlGenerator
{
    public class RowsAreBeingUpdatedMoreThanOnceException : Exception
	{
		public RowsAreBeingUpdatedMoreThanOnceException(IEnumerable<int> ids, ITable destinationTable)
			: base($"Rows with the following primary keys from table {destinationTable.FullyQualifiedName()} are being updated more than once: {string.Join(", ", ids)}. Please check your joins to make sure you aren't joining to the same row multiple times.")
		{ }
	}
}
