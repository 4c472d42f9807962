/*
 * Carries two lock flags, a numeric status code and the raw response stream of a lock call.
 */
using System.IO;

namespace PriviNia.Core.Tools.TokenApiClient
{
    public class AcquireLockResponse
    {
        public bool IsLocked { get; set; }

        public bool LockSuccessful { get; set; }

        public int StatusCode { get; set; }
        public Stream RawResponse { get; set; }
    }
}
