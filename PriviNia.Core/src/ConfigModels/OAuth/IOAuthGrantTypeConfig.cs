/*
 * Base contract that gives each OAuth configuration a settable grant type.
 */
using PriviNia.Core.ApiSystemModels;

namespace PriviNia.Core.ConfigModels.OAuth
{
	public interface IOAuthGrantTypeConfig
	{
		OAuthGrantType GrantType { get; set; }
	}
}
