/*
 * Puts a bearer token on each outgoing request, fetching it once through a password-grant form
 * post and caching it in a field. A semaphore serialises the fetch, so concurrent first requests
 * share one token request instead of each posting their own.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace PriviNia.Core.Tools.TokenApiClient
{
    /// <summary>
    /// Adds "Authorization: Bearer" to every request of its pipeline. The token comes from a
    /// password grant at <see cref="IdentityLoginInfo.IdentityUrl"/>, fetched on the first request
    /// and kept for the handler's life.
    /// </summary>
    public class IdentityJwtHandler : DelegatingHandler
    {
        private readonly IdentityLoginInfo _loginInfo;
        private readonly SemaphoreSlim _lock = new SemaphoreSlim(1, 1);
        private string _token;

        public IdentityJwtHandler(IdentityLoginInfo loginInfo)
        {
            _loginInfo = loginInfo ?? throw new ArgumentNullException(nameof(loginInfo));
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", await GetTokenAsync(cancellationToken));
            return await base.SendAsync(request, cancellationToken);
        }

        private async Task<string> GetTokenAsync(CancellationToken cancellationToken)
        {
            // The wait comes before try, so a cancellation thrown here never reaches the finally
            // and never releases a slot it did not take.
            await _lock.WaitAsync(cancellationToken);
            try
            {
                if (_token != null)
                    return _token;

                // A separate HttpClient posts the grant, so the token request bypasses this
                // handler and carries no bearer header of its own.
                using (var client = new HttpClient())
                using (var content = new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    ["grant_type"] = "password",
                    ["username"] = _loginInfo.Username,
                    ["password"] = _loginInfo.Password
                }))
                using (var response = await client.PostAsync(_loginInfo.IdentityUrl, content, cancellationToken))
                {
                    // The body is read before the status check so that the failure message can
                    // include the server's reply.
                    var body = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode)
                        throw new HttpRequestException($"Token request to {_loginInfo.IdentityUrl} failed ({(int)response.StatusCode}): {body}");

                    _token = JObject.Parse(body).Value<string>("access_token");
                    return _token;
                }
            }
            finally
            {
                // Released even when the fetch fails, leaving _token null so the next request
                // tries again.
                _lock.Release();
            }
        }
    }
}
