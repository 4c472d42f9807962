/*
 * Metadata giving the partner name an object processor belongs to.
 */
namespace PriviNia.Core.Plugins.ObjectProcessor
{
	public interface IObjectProcessorMetadata
	{
		string PartnerName { get; }
	}
}
