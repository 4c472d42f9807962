/*
 * Asynchronously supplies the scanner for a named system.
 */
using System.Threading.Tasks;

namespace PriviNia.Core.Plugins
{
	public interface IPartnerLibraryScannerProvider
	{
		Task<IPartnerLibraryScanner> ProvideAsync(string systemName);
	}
}
