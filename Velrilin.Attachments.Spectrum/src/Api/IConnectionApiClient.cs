/*
 * Contract for testing a connection for one authorization id, reporting success as
 * ApiResponse<bool>; cancellation is optional.
 */
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Connections;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Spectrum.Api
{
    public interface IConnectionApiClient
    {
        Task<ApiResponse<bool>> TestConnection(string authorizationId, CancellationToken cancellationToken = default);
    }
}
