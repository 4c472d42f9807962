/*
 * Event codes for created and updated Sdb records, starting at 100.
 */
namespace PriviNia.Core.RecordProcessor
{
	public enum EventType
	{
		SdbCreatedEventType = 100,
		SdbUpdatedEventType = 101
	}
}
