/*
 * Attaches a bearer token to each outgoing request. The first request fetches a token with a
 * client credentials grant at the connection's TokenUrl. The client id and secret go in a Basic
 * header or in the form body, as ClientAuthentication says. The token is then stored and reused
 * for the handler's lifetime.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Connections;

namespace Velrilin.Attachments.Spectrum.Api.Handlers
{
    /// <summary>
    /// Adds a bearer token from a client credentials grant at the connection's TokenUrl; the client
    /// id and secret go in a Basic header or in the form body, as the connection's
    /// ClientAuthentication says. The token is fetched once per handler.
    /// </summary>
    public class OAuth2ClientCredentialsHandler : DelegatingHandler
    {
        private readonly EnhancedAuthentication _connection;
        private string _token;

        public OAuth2ClientCredentialsHandler(EnhancedAuthentication connection)
        {
            _connection = connection;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // The ??= operator awaits GetTokenAsync only while _token is null, so one successful
            // fetch serves all later requests.
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", _token ??= await GetTokenAsync(cancellationToken));
            return await base.SendAsync(request, cancellationToken);
        }

        private async Task<string> GetTokenAsync(CancellationToken cancellationToken)
        {
            var form = new Dictionary<string, string> { ["grant_type"] = "client_credentials" };
            // Scope is sent only when the connection sets a non-empty one.
            if (!string.IsNullOrEmpty(_connection.Scope))
                form["scope"] = _connection.Scope;

            var tokenRequest = new HttpRequestMessage(HttpMethod.Post, _connection.TokenUrl);
            // Any value other than BasicAuthHeader puts the credentials in the form body.
            if (_connection.ClientAuthentication == ClientAuthentication.BasicAuthHeader)
            {
                tokenRequest.Headers.Authorization = new AuthenticationHeaderValue("Basic",
                    Convert.ToBase64String(Encoding.UTF8.GetBytes(_connection.ClientId + ":" + _connection.ClientSecret)));
            }
            else
            {
                form["client_id"] = _connection.ClientId;
                form["client_secret"] = _connection.ClientSecret;
            }
            tokenRequest.Content = new FormUrlEncodedContent(form);

            // A separate HttpClient sends the token request, so that request does not pass back
            // through this handler.
            using (var client = new HttpClient())
            using (var response = await client.SendAsync(tokenRequest, cancellationToken))
            {
                var body = await response.Content.ReadAsStringAsync();
                // A non-success status throws with the status code and body, and no token is
                // stored, so the next request tries again.
                if (!response.IsSuccessStatusCode)
                    throw new HttpRequestException($"Token request to {_connection.TokenUrl} failed ({(int)response.StatusCode}): {body}");
                return JObject.Parse(body).Value<string>("access_token");
            }
        }
    }
}
