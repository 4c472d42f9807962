/*
 * Posts one employee image at a time as JSON over HTTP. It returns either the image the server
 * sends back or the input image carrying the error body. The constructor sets the host, port,
 * Basic credentials and headers once on a single HttpClient, and every post reuses it.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using PriviNia.Partners.SeltaZa.Models;
using PriviNia.Partners.SeltaZa.Models.ApiModels;
using Newtonsoft.Json;
using EmployeeImage = PriviNia.Partners.SeltaZa.Models.ApiModels.EmployeeImage;

namespace PriviNia.Partners.SeltaZa.SdxPartials
{
    public class AddEmployeeImageService
    {
        HttpClient Client { get; }

        public AddEmployeeImageService(string baseUrl, string companyCode, string authId)
        {
            baseUrl = baseUrl.LastIndexOf(':') > baseUrl.IndexOf("//") ? $"{baseUrl.Remove(baseUrl.LastIndexOf(":"))}:9010/" : $"{baseUrl.TrimEnd('/')}:9010/";

            Client = new HttpClient
            {
                Timeout = TimeSpan.FromSeconds(1000),
                BaseAddress = new Uri(baseUrl),
                DefaultRequestHeaders =
                {
                    Accept =
                    {
                        MediaTypeWithQualityHeaderValue.Parse("application/json")
                    }
                }
            };

            // Basic auth uses the company code as the user and the auth id as the password, and
            // ASCII encoding turns any non-ASCII character into '?'.
            var credentials = Encoding.ASCII.GetBytes($"{companyCode}:{authId}");

            Client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(credentials));
            Client.DefaultRequestHeaders.CacheControl = CacheControlHeaderValue.Parse("no-cache");
        }

        /// <summary>
        /// Only one image should be passed per call (batching isn't supported). This is why we're going to post from
        /// one image at a time and return each individual result before moving to the next image.
        /// </summary>
        public async Task<EmployeeImage> PostEmployeeImage(EmployeeImage image)
        {
            var container = new EmployeeImagePostContainer()
            {
                EmployeeImages = new EmployeeImage[] { image }
            };

            // Null properties are left out of the JSON rather than sent as nulls.
            var jsonPayload = new StringContent(JsonConvert.SerializeObject(container, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }), Encoding.UTF8, "application/json");

            HttpResponseMessage response = await Client.PostAsync("employee/images", jsonPayload);

            // On success the first image in the response container is returned, so the result is a
            // freshly deserialized object, not the argument.
            if (response.IsSuccessStatusCode)
                return (await response.Content.ReadAsAsync<EmployeeImagePostContainer>()).EmployeeImages.First();

            // On failure the raw response body is stored on the caller's own image, which is then
            // returned, so callers must check ErrorMessage to tell the two outcomes apart.
            string message = await response.Content.ReadAsStringAsync();
            image.ErrorMessage = message;

            return image;
        }
    }
}
