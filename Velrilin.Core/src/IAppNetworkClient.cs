/*
 * A generic API client that sends JSON POST and GET requests, taking the API key on each call.
 */
using System.Threading.Tasks;

namespace Velrilin.Core
{
    [System.Obsolete("Do not use - for action/event processors use IHttpClientFactory instead.")]
    public interface IAppNetworkClient
    {
        /// <summary>
        /// This overload reads a typed result back, while the next one returns no result.
        /// </summary>
        Task<TResult> PostAsync<TModel, TResult>(TModel model, string endpoint, string apiKey);

        Task PostAsync<TModel>(TModel model, string endpoint, string apiKey);

        Task<TResult> GetAsync<TResult>(string endpoint, string apiKey);
    }
}
