/*
 * Supplies a SystemInterfaceDataObjectPointer asynchronously and honours a cancellation token; the
 * interface is marked obsolete.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PriviNia.Core.SystemInterface
{
	[System.Obsolete("This interface has proved to be largely unnecessary.")]
	public interface ISystemInterfaceDataObjectPointerProvider
	{
		Task<SystemInterfaceDataObjectPointer> ProvideDataObjectPointerAsync(CancellationToken cancellationToken);
	}
}
