/*
 * Request model holding a single value, the lock key string.
 */
namespace PriviNia.Core.Tools.TokenApiClient
{
    public class ReleaseLockRequest
    {
        public string LockKey { get; set; }
    }
}
