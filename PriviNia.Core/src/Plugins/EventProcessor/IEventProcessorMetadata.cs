/*
 * Metadata giving the partner name an event processor belongs to.
 */
namespace PriviNia.Core.Plugins.EventProcessor
{
	public interface IEventProcessorMetadata
	{
		string PartnerName { get; }
	}
}
