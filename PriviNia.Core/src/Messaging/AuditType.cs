/*
 * Chooses a full or a quick audit; FullAudit is zero and so is the default.
 */
namespace PriviNia.Core.Messaging
{
	public enum AuditType
	{
		FullAudit = 0,
		QuickAudit = 1
	}
}
