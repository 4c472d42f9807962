/*
 * Names the HTTP header keys that carry context values.
 */
namespace Velrilin.Core
{
    public static class AppNetworkHeaders
    {
        public const string ContextHeaderKeyPrefix = "x-context-";

        /// <summary>
        /// Built by joining the prefix, giving "x-context-service-runner-job-id".
        /// </summary>
        public const string ServiceRunnerJobIdContextHeaderKey = ContextHeaderKeyPrefix + "service-runner-job-id";
    }
}
