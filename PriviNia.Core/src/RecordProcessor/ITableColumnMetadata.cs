/*
 * Maps a property name to its column name and column type.
 */
using System;

namespace PriviNia.Core.RecordProcessor
{
	public interface ITableColumnMetadata
	{
		string PropertyName { get; }
		string ColumnName { get; }
		Type ColumnType { get; }
	}
}
