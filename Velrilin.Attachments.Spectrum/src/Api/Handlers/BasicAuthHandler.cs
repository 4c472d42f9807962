using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Velrilin.Attachments.Spectrum.Connections;

namespace Velrilin.Attachments.Spectrum.Api.Handlers
{
    /// <summary>
    /// Signs the requests of a basic authentication connection the way BaseSpectrumApiClient signs
    /// them for a company: "Basic base64(Company_Code:Authorization_ID)", with the connection's
    /// first company.
    /// </summary>
    public class BasicAuthHandler : DelegatingHandler
    {
        private readonly BasicAuthentication _connection;

        public BasicAuthHandler(BasicAuthentication connection)
        {
            _connection = connection;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var companyCode = _connection.CompanyConfigurations?.FirstOrDefault()?.CompanyCode;
            var encoded = Convert.ToBase64String(Encoding.UTF8.GetBytes(companyCode + ":" + _connection.AuthorizationId));
            request.Headers.Authorization = new AuthenticationHeaderValue("Basic", encoded);
            return base.SendAsync(request, cancellationToken);
        }
    }
}
