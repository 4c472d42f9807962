/*
 * Exposes a read-only SystemInterfaceConfig for the types that carry one.
 */
using PriviNia.Core.SystemInterface;

namespace PriviNia.Core.ConfigModels
{
	public interface ISystemInterfaceConfig
	{
		SystemInterfaceConfig SystemInterfaceConfig { get; }
	}
}
