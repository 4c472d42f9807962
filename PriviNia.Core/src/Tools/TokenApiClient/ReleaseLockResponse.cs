/*
 * Response model carrying only an integer status code.
 */
namespace PriviNia.Core.Tools.TokenApiClient
{
    public class ReleaseLockResponse
    {
        public int StatusCode { get; set; }
    }
}
