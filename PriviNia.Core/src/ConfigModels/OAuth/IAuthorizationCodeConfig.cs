/*
 * Carries the endpoint URIs, client id and secret, and OAuth version that an authorization-code
 * grant needs; every property has a setter.
 */
using System;

namespace PriviNia.Core.ConfigModels.OAuth
{
	public interface IAuthorizationCodeConfig
	{
		string OAuthInitiateUri { get; set; }
		string OAuthAuthorizeUri { get; set; }
		string TokenRequestUri { get; set; }
		string RefreshUri { get; set; }
		string ClientId { get; set; }
		string ClientSecret { get; set; }
		ApiSystemModels.OAuthVersion Version { get; set; }
	}
}
