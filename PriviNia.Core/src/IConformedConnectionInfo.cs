/*
 * Exposes a full conformed connection string and a partial one, both read-only.
 */
namespace PriviNia.Core
{
	public interface IConformedConnectionInfo
	{
		string ConformedConnectionString { get; }
		string PartialConnectionString { get; }
	}
}
