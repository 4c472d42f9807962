/*
 * Immutable outcome of an insert synchronization: rows inserted, matched system keys inserted, and
 * messages.
 */
namespace PriviNia.Core.SqlGenerator
{
	public class InsertSynchronizerResult
	{
		public int RowsInserted { get; }

		public string[] Messages { get; }

		public int MatchedSystemKeysInserted { get; }

		public InsertSynchronizerResult(int rowsInserted, int matchedSystemKeysInserted, params string[] messages)
		{
			RowsInserted = rowsInserted;
			MatchedSystemKeysInserted = matchedSystemKeysInserted;
			// With no messages passed, params yields an empty array, not null.
			Messages = messages;
		}
	}
}
