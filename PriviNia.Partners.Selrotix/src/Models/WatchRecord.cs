/*
 * Plain record of a source table, row KeyId, company and UTC creation time.
 */
using System;

namespace PriviNia.Partners.Selrotix.Models
{
	public class WatchRecord
	{
		public long KeyId { get; set; }
		public string SourceTable { get; set; }
		public DateTime CreatedUtc { get; set; }
		public int Company { get; set; }
	}
}
