using System;
using System.Net.Http;
using System.Security;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Spectrum.Api
{
    /// <summary>
    /// Typed client of the connection test: calls the WSTestConnection data exchange service under
    /// the connection's API root, with the authorization id of the connection. The startup gives
    /// the HttpClient its base address and the authentication handler.
    /// </summary>
    public class ConnectionApiClient : IConnectionApiClient
    {
        private readonly HttpClient _httpClient;

        public ConnectionApiClient(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public async Task<ApiResponse<bool>> TestConnection(string authorizationId, CancellationToken cancellationToken = default)
        {
            var envelope =
                "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<soap:Body><WSTestConnection xmlns=\"http://www.northgate-is.com/proiv/webservices/types\">" +
                $"<Authorization_ID xmlns=\"\">{SecurityElement.Escape(authorizationId)}</Authorization_ID>" +
                "</WSTestConnection></soap:Body></soap:Envelope>";

            var request = new HttpRequestMessage(HttpMethod.Post, new Uri(_httpClient.BaseAddress, "ws/WSTestConnection"))
            {
                Content = new StringContent(envelope, Encoding.UTF8, "text/xml")
            };
            request.Headers.Add("SOAPAction", "\"\"");

            var response = await _httpClient.SendAsync(request, cancellationToken);

            return new ApiResponse<bool>
            {
                IsSuccessful = response.IsSuccessStatusCode,
                RequestMessage = request,
                ResponseMessage = response,
                ResponseObject = response.IsSuccessStatusCode
            };
        }
    }
}
