/*
 * Sends JSON requests to a caller-given endpoint and reads JSON replies, each call authenticated
 * by an X-Application-Key header. All three methods build their own HttpClient with a ten-minute
 * timeout and a JSON Accept header. They then throw on a non-success status before any body is
 * read. The type is marked obsolete.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Velrilin.Core
{
    [Obsolete("Do not use - for action/event processors use IHttpClientFactory instead.")]
    public class AppNetworkClient : IAppNetworkClient
    {

        public async Task<TResponse> PostAsync<TModel, TResponse>(TModel model, string endpoint, string apiKey)
        {
            var httpClient = new HttpClient();
            // TimeSpan(0, 10, 0) means hours, minutes and seconds, so this is ten minutes; a
            // slower request is cancelled with an exception.
            httpClient.Timeout = new TimeSpan(0, 10, 0);
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            httpClient.DefaultRequestHeaders.Add("X-Application-Key", apiKey);
            // The body goes through the PostAsJsonAsync extension here, while the overload below
            // serializes with Newtonsoft explicitly.
            var response = await httpClient.PostAsJsonAsync(endpoint, model);
            // Throws on any non-2xx status, so error bodies are never deserialized into TResponse.
            response.EnsureSuccessStatusCode();

            return JsonConvert.DeserializeObject<TResponse>(await response.Content.ReadAsStringAsync());
        }

        public async Task PostAsync<TModel>(TModel model, string endpoint, string apiKey)
        {
            var httpClient = new HttpClient();
            httpClient.Timeout = new TimeSpan(0, 10, 0);
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            httpClient.DefaultRequestHeaders.Add("X-Application-Key", apiKey);
            var response = await httpClient.PostAsync(
                endpoint, new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json"));

            response.EnsureSuccessStatusCode();
        }

        public async Task<TResponse> GetAsync<TResponse>(string endpoint, string apiKey)
        {
            var httpClient = new HttpClient();
            httpClient.Timeout = new TimeSpan(0, 10, 0);
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            httpClient.DefaultRequestHeaders.Add("X-Application-Key", apiKey);
            var response = await httpClient.GetAsync(endpoint);
            response.EnsureSuccessStatusCode();

            return JsonConvert.DeserializeObject<TResponse>(await response.Content.ReadAsStringAsync());
        }
    }
}
