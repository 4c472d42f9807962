/*
 * Carries the token URI and the client id and secret that a client-credentials grant needs.
 */
namespace PriviNia.Core.ConfigModels.OAuth
{
	public interface IClientCredentialsConfig
	{
		string TokenRequestUri { get; set; }
		string ClientId { get; set; }
		string ClientSecret { get; set; }
	}
}
