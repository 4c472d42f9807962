/*
 * Describes an entity's table: the entity type, database, schema and table names, the primary-key
 * column names, and column info for one property or for all columns.
 */
using System;

namespace PriviNia.Core.RecordProcessor
{
	public interface ITableMetadata
	{
		Type EntityType { get; }

		string SchemaName { get; }

		string DatabaseName { get; }

		string TableName { get; }

		ITableColumnMetadata GetColumnInfo(string propertyName);

		string[] PrimaryKeyColumnNames { get; }
		ITableColumnMetadata[] GetColumnInfo();
	}
}
