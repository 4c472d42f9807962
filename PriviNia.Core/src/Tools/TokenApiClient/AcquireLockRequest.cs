/*
 * Request body carrying a lock key and a server credential hash.
 */
namespace PriviNia.Core.Tools.TokenApiClient
{
    public class AcquireLockRequest
    {
        public string LockKey { get; set; }
        public string ServerCredentialHash { get; set; }
    }
}
