/*
 * Holds the outcome of one HTTP call: a success flag, the raw request and response messages, and
 * typed bodies; IsUnsuccessful is always the negation of IsSuccessful.
 */
using System.Net.Http;

namespace Velrilin.Attachments.Spectrum.Api
{
    public class ApiResponse<T>
    {
        public bool IsSuccessful { get; set; }
        public bool IsUnsuccessful => !IsSuccessful;
        public T ResponseObject { get; set; }
        public T RequestObject { get; set; }
        public HttpResponseMessage ResponseMessage { get; set; }
        public HttpRequestMessage RequestMessage { get; set; }
    }
}
