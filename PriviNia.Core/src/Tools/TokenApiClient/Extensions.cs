/*
 * Helpers for the token storage client: an MD5 hex digest of a string, and a token fetch that
 * retries while the storage reports a lock.
 */
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace PriviNia.Core.Tools.TokenApiClient
{
    public static class Extensions
    {
        public static string ToMd5(this string input)
        {
            using (var md5 = MD5.Create())
            {
                var inputBytes = Encoding.UTF8.GetBytes(input);
                var hashBytes = md5.ComputeHash(inputBytes);

                var sb = new StringBuilder();
                // X2 writes two uppercase hex digits per byte, so the result is always 32
                // characters.
                foreach (var t in hashBytes) sb.Append(t.ToString("X2"));
                return sb.ToString();
            }
        }
        
        public static async Task<JObject?> GetToken(this ITokenStorageClient client, int systemId, string credentialHash)
        {
            var iterations = 0;
            var isLocked = true;
            // At most five calls, with a two-second wait after each. If the first reply is
            // unlocked but its status is neither 200 nor 204, the loop still waits once, then
            // stops and returns null.
            while (isLocked && iterations < 5)
            {
                var response = await client.GetTokenStorage(systemId, credentialHash);
                isLocked = response.IsLocked;
                if (!isLocked)
                {
                    if (response.StatusCode == 200 || response.StatusCode == 204)
                    {
                        return response.Token;
                    }
                }

                iterations++;
                await Task.Delay(2000);
            }

            return null;
        }
    }
}
