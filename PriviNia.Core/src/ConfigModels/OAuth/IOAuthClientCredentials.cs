/*
 * Ties the client-credentials settings to a grant type through IOAuthGrantTypeConfig.
 */
namespace PriviNia.Core.ConfigModels.OAuth
{
	public interface IOAuthClientCredentials : IOAuthGrantTypeConfig
	{
		ClientCredentialsConfig ClientCredentialsConfig { get; set; }
	}
}
