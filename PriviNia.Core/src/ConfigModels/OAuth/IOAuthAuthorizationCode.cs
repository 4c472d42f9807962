/*
 * Ties the authorization-code settings to a grant type through IOAuthGrantTypeConfig.
 */
namespace PriviNia.Core.ConfigModels.OAuth
{
	public interface IOAuthAuthorizationCode : IOAuthGrantTypeConfig
	{
		AuthorizationCodeConfig AuthorizationCodeConfig { get; set; }
	}
}
