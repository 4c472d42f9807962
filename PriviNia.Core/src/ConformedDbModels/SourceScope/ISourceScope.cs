/*
 * Gives a type a settable SourceScope value.
 */
namespace PriviNia.Core.ConformedDbModels.SourceScope
{
	public interface ISourceScope
	{
		SourceScope SourceScope { get; set; }
	}
}
