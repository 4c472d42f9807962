using System;
using System.Net.Http;
using Polly;
using Polly.Extensions.Http;
using Polly.Retry;
using Polly.Timeout;
using System.Threading.Tasks;
using System.Threading;

namespace Velrilin.Attachments.Spectrum.Api.Handlers
{
    /// <summary>
    /// Handles HttpClient retry requests
    /// </summary>
    public class RequestRetryHandler : DelegatingHandler
    {
        /// <summary>
        /// Gets the Retry times.
        /// </summary>
        /// <value>
        /// The retry times.
        /// </value>
        private int RetryTimes { get; }

        /// <summary>
        /// Gets the retry policy.
        /// </summary>
        /// <value>
        /// The retry policy.
        /// </value>
        private AsyncRetryPolicy<HttpResponseMessage> RetryPolicy { get; }

        /// <summary>
        /// The timeout policy
        /// </summary>
        private AsyncTimeoutPolicy TimeoutPolicy { get; }

        public RequestRetryHandler(int retryTimes = 3 )
        {
            RetryTimes = retryTimes;
            RetryPolicy = CreateRetryPolicy();
            TimeoutPolicy = CreateTimeoutPolicy();
        }

        /// <summary>
        /// Creates the retry policy.
        /// </summary>
        /// <returns>A Retry Policy</returns>
        private AsyncRetryPolicy<HttpResponseMessage> CreateRetryPolicy()
        {
            // Retries cover 5xx, 408, network errors and the 100-second timeout of each attempt.
            return HttpPolicyExtensions
                .HandleTransientHttpError()
                .Or<TimeoutRejectedException>() 
                .WaitAndRetryAsync(RetryTimes, retryAttempt =>
                {
                    // The waits are 2, 4 and 8 seconds for the default three retries, on top of up
                    // to 100 seconds for each attempt.
                    return TimeSpan.FromSeconds(Math.Pow(2, retryAttempt));
                }, (message, retryCount, delay, context) =>
                {
                    // Failed responses are disposed before a retry so that their connections are
                    // freed.
                    message.Result?.Dispose();
                });
        }

        /// <summary>
        /// Creates the timeout policy.
        /// </summary>
        /// <returns>A Timeout Policy</returns>
        private static AsyncTimeoutPolicy CreateTimeoutPolicy()
        {
            return Policy.TimeoutAsync(TimeSpan.FromSeconds(100));
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
            CancellationToken cancellationToken)
        {
            // The timeout is inside the retry, so it limits each attempt, not the total time.
            return RetryPolicy
                .WrapAsync(TimeoutPolicy)
                .ExecuteAsync(async token => await base.SendAsync(request, token), cancellationToken);
        }
    }
}
