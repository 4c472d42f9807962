/*
 * Marks a source record as excluded; the unique index over source type and primary key lets each
 * record be excluded at most once.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ApiSystemModels
{
	public class ExcludedSdbRecord
	{
		public int Id { get; set; }

		[ForeignKey("SourceSystemObjectInfo_Id")]
		public SystemObjectInfo SourceSystemObjectInfo { get; set; }

		[Index("IX_ExcludedSdbRecord_UniqueMap", 1, IsUnique = true)]
		public int SourceSystemObjectInfo_Id { get; set; }

		[Index("IX_ExcludedSdbRecord_UniqueMap", 2, IsUnique = true)]
		public int SourceSystemObjectPrimaryKey { get; set; }
	}
}
