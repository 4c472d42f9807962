using System.Threading.Tasks;

namespace PriviNia.Core.Tools.TokenApiClient
{
    public interface ITokenStorageClient
    {
        /// <summary>
        /// Get a token from Azure Table Storage by its hash
        /// </summary>
        /// <param name="systemId"></param>
        /// <param name="hash"></param>
        /// <returns></returns>
        Task<TokenStorageResponse> GetTokenStorage(int systemId, string hash);
        /// <summary>
        /// Acquire a lock on the token value
        /// </summary>
        /// <param name="systemId"></param>
        /// <param name="hash"></param>
        /// <param name="lockRequest"></param>
        /// <returns></returns>
        Task<AcquireLockResponse> AcquireLock(int systemId,  string hash, AcquireLockRequest lockRequest);
        /// <summary>
        /// Release the lock on the token value
        /// </summary>
        /// <param name="systemId"></param>
        /// <param name="hash"></param>
        /// <param name="lockRequest"></param>
        /// <returns></returns>
        Task<ReleaseLockResponse> ReleaseLock(int systemId, string hash, ReleaseLockRequest lockRequest);
        /// <summary>
        /// Persist the token information to Azure Table Storage
        /// </summary>
        /// <param name="systemId"></param>
        /// <param name="hash"></param>
        /// <param name="persistRequest"></param>
        /// <returns></returns>
        Task<TokenStorageResponse> PersistToken(int systemId, string hash, PersistTokenRequest persistRequest);

        /// <summary>
        /// Hash key derived from token URL, client id and secret; the same triple must give the
        /// same key for lookups and locks to match.
        /// </summary>
        string GetTokenHashKey(string tokenUrl, string clientId, string clientSecret);
    }
}
