/*
 * Common contract for clients that POST a JSON payload and report the result as
 * ApiResponse<JToken>; implementations may ignore the token.
 */
using System.Net.Http;
using Newtonsoft.Json.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;

namespace Velrilin.Attachments.Spectrum.Api
{
    public interface IApiClient
    {
        Task<ApiResponse<JToken>> PostAllAsync(JToken jToken, CancellationToken cancellationToken, string authenticationToken = null);
    }
}
