/*
 * Resolves an IApiClient by name and returns the OAuthClientSecretApiClient through a separate
 * method.
 */
using Velrilin.Attachments.Spectrum.Api.Handlers;

namespace Velrilin.Attachments.Spectrum.Api
{
    public interface IApiClientResolver
    {
        IApiClient GetApiClientByName(string name);

        OAuthClientSecretApiClient GetOAuthClient();
    }
}
