using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Polly;
using Polly.Extensions.Http;
using Polly.Retry;
using Polly.Timeout;

namespace PriviNia.Core.Tools
{
    /// <summary>
    /// An DelegatingHandler implementation with support for retries and transient-error checking.
    /// </summary>
    public class RequestRetryHandler : DelegatingHandler
    {
        /// <summary>
        /// The number of times a failing request should be retried. 
        /// </summary>
        private const int RetryTimes = 3;

        /// <summary>
        /// See Overload. Implements the base method by adding support for retries and transient-error checking.
        /// </summary>
        /// <returns>Task of HttpResponseMessage.</returns>
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // A new policy is built per call, and the same request object is resent on each
            // attempt.
            return GetRetryPolicy(RetryTimes).ExecuteAsync((token) => base.SendAsync(request, token), cancellationToken);
        }

        /// <summary>
        /// Creates a retry policy, which defines how many times a failing request should be retried and what to do on each retry, if the request again encounters a transient error.
        /// </summary>
        /// <param name="retryTimes">Times the request should be sent again in case of failure.</param>
        /// <returns>RetryPolicy</returns>
        private static AsyncRetryPolicy<HttpResponseMessage> GetRetryPolicy(int retryTimes)
        {
            // Handles HttpRequestException, 5xx and 408 responses, and Polly timeouts.
            return HttpPolicyExtensions.HandleTransientHttpError()
                .Or<TimeoutRejectedException>()
                .WaitAndRetryAsync(
                    retryTimes,
                    retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)),
                    (message, retryCount, delay, context) =>
                        message.Result?.Dispose()
                );
        }
    }
}
