/*
 * Sets or clears the hold flag on a batch of posted AP invoices through the Spectrum invoice API,
 * then reports which invoices changed and refreshes the cache for those. The handler copies the
 * root Company_Code into each request entry, gets a token for that company and posts the whole
 * batch in one call. A failed HTTP call fails the action. Otherwise the response entries that
 * carry an Error_Message become EntryError items, and the request entries not matched by an error
 * become EntrySuccess items. Each success is then read back from the database and returned as a
 * cache upsert.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.Api.AP.V1.Invoices;
using Velrilin.Attachments.Spectrum.Api.Models.Token;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.Extensions;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Core.SystemModel;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.posted_invoices.set_hold_flag
{
    /// <summary>
    /// Holds the per-invoice outcome of one batch call. CheckResponses fills both lists, and the
    /// handler fails the action only when Successes is empty.
    /// </summary>
    public class SetHoldFlagResult
    {
        public List<EntrySuccess> Successes { get; set; }

        public List<EntryError> Errors { get; set; }

        /// <summary>
        /// Merges every rejected entry's error list into one response and takes the code from the
        /// first entry. With three rejected entries, all their messages sit under that first code.
        /// With no entries, Code is null and Errors is empty. Errors must be a list, not null, or
        /// SelectMany throws.
        /// </summary>
        public ActionErrorResponseV1 FlattenErrors()
        {
            var allErrors = Errors
                .SelectMany(item => item.ActionError.Errors)
                .ToList();
            var code = Errors.FirstOrDefault()?.ActionError.Code;

            return new ActionErrorResponseV1
            {
                Code = code,
                Errors = allErrors
            };
        }
    }

    public class EntryError : InvoiceKey
    {
        public ActionErrorResponseV1 ActionError { get; set; }
    }

    public class EntrySuccess : InvoiceKey
    {
    }

    /// <summary>
    /// Identity of one invoice in the batch. The JSON names match the Spectrum field names, so the
    /// same class reads request and response entries.
    /// </summary>
    public class InvoiceKey : IEquatable<InvoiceKey>
    {
        [JsonProperty("Company_Code")]
        public string CompanyCode { get; set; }

        [JsonProperty("Vendor_Code")]
        public string VendorCode { get; set; }

        [JsonProperty("Invoice_Number")]
        public string InvoiceNumber { get; set; }

        [JsonProperty("Invoice_Type_Code")]
        public string InvoiceTypeCode { get; set; }

        /// <summary>
        /// Carried along for the database read-back, but left out of equality and hashing.
        /// </summary>
        [JsonProperty("Selection_Flag")]
        public string SelectionFlag { get; set; }

        /// <summary>
        /// Compares the four key fields with ordinal, case-sensitive string equality. Two entries
        /// that differ only in Selection_Flag are equal, while " 100" and "100" are not, which is
        /// why the parsers trim values.
        /// </summary>
        public bool Equals(InvoiceKey other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            return CompanyCode == other.CompanyCode &&
                   VendorCode == other.VendorCode &&
                   InvoiceNumber == other.InvoiceNumber &&
                   InvoiceTypeCode == other.InvoiceTypeCode;
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The runtime type check applies only to this object overload. Dictionary<InvoiceKey,
            // …> uses IEquatable<InvoiceKey>, so an EntrySuccess can still match an EntryError key
            // with the same fields.
            return obj.GetType() == GetType() && Equals((InvoiceKey) obj);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply by 397 wrap instead of throwing in a checked build. A
            // null field adds 0. It hashes the same four fields Equals compares, so equal keys
            // share a hash.
            unchecked
            {
                var hashCode = CompanyCode != null ? CompanyCode.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ (VendorCode != null ? VendorCode.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (InvoiceNumber != null ? InvoiceNumber.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (InvoiceTypeCode != null ? InvoiceTypeCode.GetHashCode() : 0);
                return hashCode;
            }
        }
    }

    public class SetHoldFlagHandler : SpectrumActionHandlerBase
    {
        /// <summary>
        /// Property names used in the request body, the response body and the rows read back from
        /// the database.
        /// </summary>
        private const string HOLD_INVOICES_ARRAY_TOKEN = "aPInvoiceHoldFlagImports";
        private const string COMPANY_CODE_TOKEN = "Company_Code";
        private const string VENDOR_CODE_TOKEN = "Vendor_Code";
        private const string INVOICE_NUMBER_TOKEN = "Invoice_Number";
        private const string INVOICE_TYPE_CODE_TOKEN = "Invoice_Type_Code";
        private const string SELECTION_FLAG_TOKEN = "Selection_Flag";
        private const string ERROR_MESSAGE_TOKEN = "Error_Message";
        /// <summary>
        /// Shared across calls. The constructor fixes it to the Set endpoint once.
        /// </summary>
        private readonly InvoiceMultiLineApiClient _setInvoiceApiClient;
        private readonly IHttpClientFactory _httpClientFactory;
        private ServiceConfigurationBase _serviceConfig;

        public SetHoldFlagHandler(
            IHttpClientFactory httpClientFactory,
            ILogger logger,
            SpectrumSystemConfig spectrumSystemConfig,
            IApiClientResolver apiClientResolver,
            ServiceConfigurationBase serviceConfig) : base(logger, spectrumSystemConfig,
            apiClientResolver, serviceConfig)
        {
            // SetEndpoint makes every later PostAllAsync on this client call the set action.
            _setInvoiceApiClient = apiClientResolver.GetApiClientByName("AP_INVOICE_API ") as InvoiceMultiLineApiClient;
            _setInvoiceApiClient.SetEndpoint(InvoiceMultiLineApiClient.ActionEnum.Set);
            _httpClientFactory = httpClientFactory;
            _serviceConfig = serviceConfig;
        }

        protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(
            ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            // Company_Code is taken from the root and removed, so the posted body carries it only
            // inside each entry once SanitizeEntries has run.
            var input = JObject.Parse(actionInstance.InputJson);
            var companyCode = input.Value<string>(COMPANY_CODE_TOKEN);
            input.Remove(COMPANY_CODE_TOKEN);
            // Returns before any token request or HTTP call, so a missing array never reaches the
            // API.
            if (input[HOLD_INVOICES_ARRAY_TOKEN] is null)
                return QueuedActionHandlerOutcome.Failed(ErrorResponseExtensions.CreateBadRequestResponse(
                    "Invoices are required."));

            SanitizeEntries(input, companyCode);
            // Tokens are requested per company, so the token matches the company the entries are
            // stamped with.
            var tokenResponse = await GetAuthenticationToken(companyCode, cancellationToken);
            if (tokenResponse.GetErrorResult() != null)
                return QueuedActionHandlerOutcome.Failed(tokenResponse.GetErrorResult());

            var response =
                await _setInvoiceApiClient.PostAllAsync(input, cancellationToken, tokenResponse.AccessToken);
            // A transport or HTTP failure is checked first and fails the whole batch. After that,
            // partial success counts: if 2 of 3 entries pass, the outcome is successful and
            // carries both lists.
            var unsuccessfulResponse = GetUnsuccessfulResponse(response);
            if (unsuccessfulResponse != null) return QueuedActionHandlerOutcome.Failed(unsuccessfulResponse);
            var result = CheckResponses(response);
            if (!result.Successes.Any())
                return QueuedActionHandlerOutcome.Failed(result.FlattenErrors());

            // Only invoices that succeeded are read back and sent as cache updates.
            var cacheChanges = await GetCacheChanges(result, companyCode, cancellationToken);
            return QueuedActionHandlerOutcome.Successful(result, cacheChanges);
        }

        /// <summary>
        /// Reads each succeeded invoice over one connection, opened before the loop and disposed
        /// after it. It wraps each row as an upsert under the posted-invoices cache collection.
        /// </summary>
        private async Task<Dictionary<string, object>> GetCacheChanges(SetHoldFlagResult result, string companyCode,
            CancellationToken cancellationToken)
        {
            var savedInvoices = new List<JToken>(result.Successes.Count);
            var dataReader = new PostedInvoicesDataReader(SystemConfig, Logger);
            using (var connection =
                new SqlConnection(SystemConfig.GetCompanyConfig(companyCode)
                    .ConnectionString))
            {
                await connection.OpenAsync(cancellationToken);
                foreach (var successEntry in result.Successes)
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@CompanyCode", companyCode);
                    parameters.Add("@VendorCode", successEntry.VendorCode);
                    parameters.Add("@InvoiceNumber", successEntry.InvoiceNumber);
                    parameters.Add("@InvoiceTypeCode", successEntry.InvoiceTypeCode);
                    parameters.Add("@SelectionFlag", successEntry.SelectionFlag);
                    var invoice =
                        dataReader.GetInvoice(connection, parameters);
                    // GetInvoice may yield several rows or none for one key. AddRange keeps all of
                    // them, so the count can differ from Successes.Count.
                    savedInvoices.AddRange(invoice);
                }
            }

            return new Dictionary<string, object>
            {
                {
                    "ap/1/data/posted_invoices",
                    JArray.FromObject(savedInvoices.Select(invoice => new
                    {
                        Key = GetCacheKey(invoice),
                        Action = "upsert",
                        Value = invoice
                    }))
                }
            };
        }

        /// <summary>
        /// Builds the natural key from the four key fields, each URI-escaped. For example, company
        /// "01", vendor "A B", invoice "123" and type "I" give "natural/01/A%20B/123/I".
        /// </summary>
        private static string GetCacheKey(JToken invoice)
        {
            var sb = new StringBuilder("natural/");
            sb.Append(Uri.EscapeDataString(invoice[COMPANY_CODE_TOKEN].ToString()));
            sb.Append("/");
            sb.Append(Uri.EscapeDataString(invoice[VENDOR_CODE_TOKEN].ToString()));
            sb.Append("/");
            sb.Append(Uri.EscapeDataString(invoice[INVOICE_NUMBER_TOKEN].ToString()));
            sb.Append("/");
            sb.Append(Uri.EscapeDataString(invoice[INVOICE_TYPE_CODE_TOKEN].ToString()));
            return sb.ToString();
        }

        private static ActionErrorResponseV1 GetUnsuccessfulResponse(ApiResponse<JToken> response)
        {
            // The error text falls back in order: the body's "message", then its "error", then the
            // whole body, then a fixed text when there is no body. Code is the status enum name,
            // such as "InternalServerError".
            if (response.IsSuccessful) return null;
            var errorResult = new ActionErrorResponseV1
            {
                Code = response.ResponseMessage.StatusCode.ToString(),
                Errors = new List<ActionError>
                {
                    new ActionError
                    {
                        Text = (response?.ResponseObject?["message"] ??
                                response?.ResponseObject?["error"] ??
                                response?.ResponseObject)?.ToString() ??
                               "An unknown error ocurred on Invoice API",
                        Source = new List<string> {"Spectrum REST API"}
                    }
                }
            };
            return errorResult;
        }

        /// <summary>
        /// Builds both lists. Rejected entries come from the response, and accepted ones are the
        /// request entries whose key has no matching error.
        /// </summary>
        private static SetHoldFlagResult CheckResponses(ApiResponse<JToken> response)
        {
            var responsesWithErrorMessages =
                GetResponsesWithErrorMessages(response) ?? Enumerable.Empty<EntryError>();
            // ToDictionary throws if two rejected entries share the same four key fields.
            var errors = responsesWithErrorMessages.ToDictionary(item => item as InvoiceKey);
            var successes = GetSuccessfulResponses(response, errors)?.ToList();
            var allErrors = errors.Select(item => item.Value).ToList();
            return new SetHoldFlagResult
            {
                Errors = allErrors,
                Successes = successes
            };
        }

        private static IEnumerable<EntryError> GetResponsesWithErrorMessages(ApiResponse<JToken> response)
        {
            // With no array in the response this returns null. The caller then uses an empty set,
            // so every request entry counts as a success.
            var holdInvoicesToken = response.ResponseObject[HOLD_INVOICES_ARRAY_TOKEN];
            if (holdInvoicesToken is null) return null;
            // Every rejected entry gets the fixed code "Bad Request". The text names the entry's
            // fields, and Spectrum's own message goes into Details.
            return holdInvoicesToken
                .Where(i => !string.IsNullOrWhiteSpace(i[ERROR_MESSAGE_TOKEN]?.ToString()))
                .Select(entry => new EntryError
                {
                    CompanyCode = entry[COMPANY_CODE_TOKEN]?.ToString().Trim(),
                    VendorCode = entry[VENDOR_CODE_TOKEN]?.ToString().Trim() ?? string.Empty,
                    InvoiceNumber = entry[INVOICE_NUMBER_TOKEN]?.ToString().Trim() ?? string.Empty,
                    InvoiceTypeCode = entry[INVOICE_TYPE_CODE_TOKEN]?.ToString().Trim() ?? string.Empty,
                    SelectionFlag = entry[SELECTION_FLAG_TOKEN]?.ToString().Trim() ?? string.Empty,
                    ActionError = new ActionErrorResponseV1
                    {
                        Code = "Bad Request",
                        Errors = new List<ActionError>
                        {
                            new ActionError
                            {
                                Text =
                                    $"Error in Company_Code: {entry[COMPANY_CODE_TOKEN]} Vendor_Code: {entry[VENDOR_CODE_TOKEN]} Invoice_Number:{entry[INVOICE_NUMBER_TOKEN]} Invoice_Type_Code: {entry[INVOICE_TYPE_CODE_TOKEN]} Selection_Flag: {entry[SELECTION_FLAG_TOKEN]}",
                                Details = new Dictionary<string, object>
                                {
                                    {ERROR_MESSAGE_TOKEN, entry[ERROR_MESSAGE_TOKEN]?.ToString()}
                                },
                                Source = new List<string> {"Spectrum REST API"}
                            }
                        }
                    }
                });
        }

        /// <summary>
        /// Successes are taken from the request body, not the response. An entry counts unless the
        /// response reports an error with an equal key.
        /// </summary>
        private static IEnumerable<EntrySuccess> GetSuccessfulResponses(ApiResponse<JToken> response,
            IDictionary<InvoiceKey, EntryError> errors)
        {
            if (response.IsUnsuccessful)
                return null;
            var successResults = response.RequestObject[HOLD_INVOICES_ARRAY_TOKEN]
                .Where(i => string.IsNullOrWhiteSpace(i[ERROR_MESSAGE_TOKEN]?.ToString()))
                .Select(entry => new EntrySuccess
                {
                    CompanyCode = entry[COMPANY_CODE_TOKEN]?.ToString(),
                    VendorCode = entry[VENDOR_CODE_TOKEN]?.ToString().Trim() ?? string.Empty,
                    InvoiceNumber = entry[INVOICE_NUMBER_TOKEN]?.ToString().Trim() ?? string.Empty,
                    InvoiceTypeCode = entry[INVOICE_TYPE_CODE_TOKEN]?.ToString().Trim() ?? string.Empty,
                    SelectionFlag = entry[SELECTION_FLAG_TOKEN]?.ToString().Trim() ?? string.Empty
                });
            if (errors.Count == 0) return successResults;
            // Uses the dictionary's IEquatable comparer, so matching ignores Selection_Flag and
            // the runtime type.
            return successResults.Where(invoice => !errors.ContainsKey(invoice));
        }

        /// <summary>
        /// Stamps the root company code onto every object entry and skips any child that is not an
        /// object. JObject.Add throws if an entry already has Company_Code.
        /// </summary>
        private static void SanitizeEntries(JObject inputJObject, string companyCode)
        {
            foreach (var invoice in inputJObject[HOLD_INVOICES_ARRAY_TOKEN].Children().OfType<JObject>())
                invoice.Add(COMPANY_CODE_TOKEN, companyCode);
        }
    }
}
