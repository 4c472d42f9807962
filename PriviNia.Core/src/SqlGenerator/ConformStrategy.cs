/*
 * Chooses Legacy or SystemKey conforming; Legacy is zero and so is the default.
 */
namespace PriviNia.Core.SqlGenerator
{
	public enum ConformStrategy
	{
		Legacy = 0,
		SystemKey = 1
	}
}
