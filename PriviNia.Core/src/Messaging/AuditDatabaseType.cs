/*
 * Picks which database an audit runs against; AuditDatabase is zero and so is the default.
 */
namespace PriviNia.Core.Messaging
{
	public enum AuditDatabaseType
	{
		AuditDatabase = 0,
		ConformedDatabase = 1
	}
}
