/*
 * Wraps an HTTP response in an exception so catch blocks can still inspect it, and adds an
 * extension that builds one from a response.
 */
using System;
using System.Net.Http;

namespace PriviNia.Core.ApiClient
{
    public class HttpResponseException : Exception
    {
        public HttpResponseMessage Response { get; private set; }

        public HttpResponseException(HttpResponseMessage response, string message) : base(message) {
            Response = response;
        }
    }

    public static class Extensions
    {
        /// <summary>
        /// Returns the exception without throwing it; the caller must throw it.
        /// </summary>
        public static HttpResponseException CreateException(this HttpResponseMessage response, string message)
        {
            return new HttpResponseException(response, message);
        }
    }
}
