/*
 * Raised when source rows would be inserted more than once. The message lists their primary keys,
 * so ids 4 and 9 read "(4, 9)", and names the source table. When sql isn't blank it is appended on
 * a new line after "SQL : ".
 */
using System;
using System.Collections.Generic;
using SqlGenerator;
using SqlGenerator.Extensions;

namespace PriviNia.Core.SqlGenerator
{
    public class RowsAreBeingInsertedMoreThanOnceException : Exception
	{
		public RowsAreBeingInsertedMoreThanOnceException(IEnumerable<int> ids, ITable sourceTable, string sql = null)
			: base($"Rows with the following primary keys ({string.Join(", ", ids)}) from table {sourceTable.FullyQualifiedName()} are being inserted more than once. " +
                  $"Please ensure your joins are not joining to multiple rows and that your business keys are unique." +
			      $"{(string.IsNullOrWhiteSpace(sql) ? string.Empty : Environment.NewLine + "SQL : " + sql)}")
		{
		}
	}
}
