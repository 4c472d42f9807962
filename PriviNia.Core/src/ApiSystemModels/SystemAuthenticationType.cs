/*
 * Names how a system authenticates. OAuth is 0, so an unset value reads as OAuth.
 */
namespace PriviNia.Core.ApiSystemModels
{
	public enum SystemAuthenticationType
	{
		OAuth = 0,
		Agent = 1,
		Manual = 2
	}
}
