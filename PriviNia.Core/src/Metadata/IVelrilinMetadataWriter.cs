/*
 * Logs and updates VelrilinMetadata records, and each call returns an int.
 */
using PriviNia.Core.ApiSystemModels;
using System;

namespace PriviNia.Core.Metadata
{
	public interface IVelrilinMetadataWriter
	{
		int LogMetadata(VelrilinMetadata metadataRecord);

		int UpdateMetadata(VelrilinMetadata metadataRecord);

		/// <summary>
		/// Builds a record from source and target names, the read count and the start and end
		/// times. Each count after endTime defaults to zero, so callers pass only the counts they
		/// have.
		/// </summary>
		int LogMetadata(string sourceDatabase, string sourceObject, int recordsReadFromSource, string targetDatabase, string targetObject,
			DateTime startTime, DateTime endTime, int recordsInsertedInTarget = 0, int recordsUpdatedInTarget = 0,
			int insertFailures = 0, int updateFailures = 0, int generalFailures = 0);
	}
}
