/*
 * Lists event kinds with implicit values 0 to 3, so reordering the members changes their numbers.
 */
namespace PriviNia.Core.Plugins.EventProcessor
{
	public enum EventType
	{
		Created,
		Updated,
		Deleted,
		Upserted
	}
}
