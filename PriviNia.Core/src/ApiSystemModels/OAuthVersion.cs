/*
 * OAuth versions with implicit values 0, 1 and 2, where Unknown is the zero default.
 */
namespace PriviNia.Core.ApiSystemModels
{
	public enum OAuthVersion
	{
		Unknown,
		V1,
		V2
	}
}
