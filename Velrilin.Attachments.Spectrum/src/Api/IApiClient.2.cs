/*
 * Declares how named API clients are found and called. A caller resolves an IApiClient by name
 * through IApiClientResolver. It then posts a JToken with a cancellation token and a per-call
 * authentication token, and gets back an ApiResponse wrapping a JToken.
 */
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Spectrum.Api {
    public static class ApiClientConstants {
        /// <summary>
        /// Each value comes from nameof, so renaming a member changes its string. From
        /// AR_INVOICE_API down, each value also ends in one space, which any exact name match must
        /// include.
        /// </summary>
        public const string PO_BATCH_API = nameof(PO_BATCH_API);
        public const string PO_HEADER_API = nameof(PO_HEADER_API);
        public const string AR_INVOICE_API = nameof(AR_INVOICE_API) + " ";
        public const string AR_CONTRACT_API = nameof(AR_CONTRACT_API) + " ";
        public const string AP_INVOICE_API = nameof(AP_INVOICE_API) + " ";
        public const string PR_PRETIME_CARDS_API = nameof(PR_PRETIME_CARDS_API) + " ";
        public const string TOKEN_API = nameof(TOKEN_API) + " ";
        public const string ROTATE_SECRET_API = nameof(ROTATE_SECRET_API) + " ";
        public const string SAVE_CONFIGURATION_API = nameof(SAVE_CONFIGURATION_API) + " ";
        public const string PR_EMPLOYEE_API = nameof(PR_EMPLOYEE_API) + " ";
        public const string PR_SUPERVISOR_MC = nameof(PR_SUPERVISOR_MC) + " ";
        public const string IC_INVENTORY_API = nameof(IC_INVENTORY_API) + " ";
        public const string PR_UNIONS_API = nameof(PR_UNIONS_API) + " ";
    }

    /// <summary>
    /// Members start at 1, so default(ErrorCode), which is 0, matches none of them.
    /// </summary>
    public enum ErrorCode { A = 1, I = 2, M = 3, S = 4, G = 5, W = 6 }

    public interface IApiClientResolver {
        IApiClient GetApiClientByName(string name);
    }

    public interface IApiClient {
        Task<ApiResponse<JToken>> PostAllAsync(JToken jToken, CancellationToken cancellationToken, string authenticationToken);
    }
}
