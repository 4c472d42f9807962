/*
 * Posts hold-flag (Selection_Flag) changes for posted invoices of one company to Spectrum and
 * reports which invoices changed. The input JSON has a top-level Company_Code and an
 * aPInvoiceHoldFlagImports array. The company is moved into every entry, a token is fetched for
 * that company, and the whole object is posted in one call through the Set endpoint of the invoice
 * API client. Reply entries that carry an Error_Message become errors, and the sent entries whose
 * keys match no error become successes. Each success is then read back from the company database
 * and returned as an upsert for the posted_invoices cache.
 */
using System;
using System.Collections.Generic;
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

using Newtonsoft.Json.Linq;

using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.Api.AP.V1.Invoices;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.Extensions;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.posted_invoices.set_hold_flag
{
    /// <summary>
    /// Spectrum Action Handler to Set and Remove a Hold on an invoice
    /// </summary>
    public class SetHoldFlagHandler : SpectrumActionHandlerBase
    {
        /// <summary>
        /// JSON property names shared by the request sent to Spectrum, the entries read back from
        /// its reply and the database rows used to build cache keys.
        /// </summary>
        private const string HOLD_INVOICES_ARRAY_TOKEN = "aPInvoiceHoldFlagImports";
        private const string COMPANY_CODE_TOKEN = "Company_Code";
        private const string VENDOR_CODE_TOKEN = "Vendor_Code";
        private const string INVOICE_NUMBER_TOKEN = "Invoice_Number";
        private const string INVOICE_TYPE_CODE_TOKEN = "Invoice_Type_Code";
        private const string SELECTION_FLAG_TOKEN = "Selection_Flag";
        private const string ERROR_MESSAGE_TOKEN = "Error_Message";

        private readonly InvoiceMultiLineApiClient _setInvoiceApiClient;
        private readonly IHttpClientFactory _httpClientFactory;
        private ServiceConfigurationBase _serviceConfig;

        public SetHoldFlagHandler(
            IHttpClientFactory httpClientFactory,
            ILogger logger,
            SpectrumSystemConfig spectrumSystemConfig,
            IApiClientResolver apiClientResolver, ServiceConfigurationBase serviceConfig)
            : base(logger, spectrumSystemConfig, apiClientResolver, serviceConfig)
        {
            // The client is looked up by name and cast with as, so a registration of any other
            // type gives null and the next line throws.
            _setInvoiceApiClient = apiClientResolver.GetApiClientByName("AP_INVOICE_API ") as InvoiceMultiLineApiClient;
            // The endpoint is set once here, so every PostAllAsync call from this handler goes to
            // the Set action.
            _setInvoiceApiClient.SetEndpoint(InvoiceMultiLineApiClient.ActionEnum.Set);
            _httpClientFactory = httpClientFactory;
            _serviceConfig = serviceConfig;
        }

        /// <inheritdoc />
        protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(
            ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            // JObject.Parse throws when the input is not a JSON object.
            var input = JObject.Parse(actionInstance.InputJson);
            // The company is read before it is removed because the token, the entries, the
            // database connection and the cache keys all need it. It is null when the property is
            // absent.
            var companyCode = input.Value<string>(COMPANY_CODE_TOKEN);
            // Remove the Company from JObject because Spectrum doesn't need it nor want it.
            input.Remove(COMPANY_CODE_TOKEN);

            // Only a missing array is rejected. An empty array is posted and then fails below,
            // because no entry can succeed.
            if (input[HOLD_INVOICES_ARRAY_TOKEN] == null)
            {
                return QueuedActionHandlerOutcome.Failed(
                    ErrorResponseExtensions.CreateBadRequestResponse("Invoices are required."));
            }

            // Because of how Spectrum Selection Flag works.
            // Each entry in the JArray requires a Company_Code.
            // That's why we loop through the entries and add the Company_Code.
            SanitizeEntries(input, companyCode!);

            // The token is requested for the input's company. An error result ends the action
            // before anything is posted.
            var tokenResponse = await GetAuthenticationToken(companyCode, cancellationToken);
            if (tokenResponse.GetErrorResult() is not null)
            {
                return QueuedActionHandlerOutcome.Failed(tokenResponse.GetErrorResult());
            }

            // The whole remaining object is posted, not only the array, so any other top-level
            // input properties also reach Spectrum.
            var response = await _setInvoiceApiClient.PostAllAsync(input, cancellationToken, tokenResponse.AccessToken);

            // HTTP-level failures are handled first. Per-entry errors inside a successful reply
            // are sorted out by CheckResponses.
            var unsuccessfulResponse = GetUnsuccessfulResponse(response);
            if (unsuccessfulResponse is not null)
            {
                return QueuedActionHandlerOutcome.Failed(unsuccessfulResponse);
            }

            var result = CheckResponses(response);

            // The action fails only when no entry succeeded. Example: three entries sent and one
            // echoed with an Error_Message gives two successes and one error, and the action
            // returns Successful with that error still in result.Errors.
            if (result.Successes.Any() is false)
            {
                return QueuedActionHandlerOutcome.Failed(result.FlattenErrors());
            }

            // The successful invoices are re-read from the database, so the cache gets the stored
            // rows after the change rather than the entries that were sent.
            var cache = await GetCacheChanges(result, companyCode!, cancellationToken);

            return QueuedActionHandlerOutcome.Successful(result, cache);
        }

        private async Task<Dictionary<string, object?>?> GetCacheChanges(SetHoldFlagResult result, string companyCode, CancellationToken cancellationToken)
        {
            // There is one slot per success, but GetInvoice may return any number of rows per key,
            // and AddRange keeps them all.
            var savedInvoices = new List<JToken>(result.Successes!.Count);
            var dataReader = new PostedInvoicesDataReader(SystemConfig, Logger);
            // One connection, built from the company's configured connection string, serves every
            // lookup and is closed by the using block.
            using (var connection = new SqlConnection(SystemConfig.GetCompanyConfig(companyCode).ConnectionString))
            {
                await connection.OpenAsync(cancellationToken);
                foreach (var success in result.Successes)
                {
                    var p = new DynamicParameters();
                    p.Add("@CompanyCode", companyCode);
                    p.Add("@VendorCode", success.VendorCode);
                    p.Add("@InvoiceNumber", success.InvoiceNumber);
                    p.Add("@InvoiceTypeCode", success.InvoiceTypeCode);
                    p.Add("@SelectionFlag", success.SelectionFlag);
                    var invoice = dataReader.GetInvoice(connection, p);
                    savedInvoices.AddRange(invoice);
                }
            }

            // A single cache collection name maps to an array of upsert operations, one per
            // re-read row, each keyed by GetCacheKey.
            return new()
            {
                {
                    "ap/1/data/posted_invoices",
                    JArray.FromObject(savedInvoices.Select(invoice => new
                    {
                        key = GetCacheKey(invoice),
                        op = "upsert",
                        value = invoice
                    }))
                }
            };
        }

        private static string GetCacheKey(JToken invoice)
        {
            var key = new StringBuilder("natural/");
            //company
            key.Append(Uri.EscapeDataString((invoice[COMPANY_CODE_TOKEN]).ToString()));
            key.Append("/");
            //vendorNumber
            key.Append(Uri.EscapeDataString((invoice[VENDOR_CODE_TOKEN]).ToString()));
            key.Append("/");
            //number
            key.Append(Uri.EscapeDataString((invoice[INVOICE_NUMBER_TOKEN]).ToString()));
            key.Append("/");
            //type
            key.Append(Uri.EscapeDataString((invoice[INVOICE_TYPE_CODE_TOKEN]).ToString()));
            return key.ToString();
        }

        /// <summary>
        /// Checks the response and converts it to ActionErrorResponseV1.
        /// </summary>
        /// <param name="response"></param>
        /// <returns>Null if <see cref="ApiResponse{T}.IsSuccessful"/></returns>
        private static ActionErrorResponseV1? GetUnsuccessfulResponse(ApiResponse<JToken> response)
        {
            if (response.IsSuccessful)
            {
                return null;
            }

            // Code is the status code's enum name, so a 400 reply gives BadRequest rather than the
            // number.
            return new ActionErrorResponseV1()
            {
                Code = response.ResponseMessage.StatusCode.ToString(),
                Errors = new List<ActionError>()
                {
                    new()
                    {
                        // Text uses the body's message, then its error, then the whole body as
                        // text. The fixed message is used only when there is no body.
                        Text = response?.ResponseObject?["message"]?.ToString()
                        ?? response?.ResponseObject?["error"]?.ToString()
                        ?? response?.ResponseObject?.ToString()
                        ?? "An unknown error ocurred on Invoice API",
                        Source = new List<string> {"Spectrum REST API"}
                    }
                }
            };
        }

        /// <summary>
        /// Checks the response and returns all the successful and the erroneous.
        /// </summary>
        /// <param name="response"></param>
        private static SetHoldFlagResult CheckResponses(ApiResponse<JToken> response)
        {
            // Errors are keyed by their invoice fields so that successes with the same key can be
            // removed. Two error entries with equal keys make ToDictionary throw, and a missing
            // error array counts as no errors.
            var errors = (GetResponsesWithErrorMessages(response) ?? Enumerable.Empty<EntryError>()).ToDictionary(item => (InvoiceKey)item);
            // ToList runs the lazy success query once, after the error dictionary is complete.
            var successfulResponses = GetSuccessfulResponses(response, errors)?.ToList();
            var errorsList = errors.Select(item => item.Value).ToList();
            return new SetHoldFlagResult
            {
                Errors = errorsList,
                Successes = successfulResponses,
            };
        }

        /// <summary>
        /// Gets all the error entries
        /// </summary>
        /// <param name="response"></param>
        private static IEnumerable<EntryError>? GetResponsesWithErrorMessages(ApiResponse<JToken> response)
        {
            // Reads the entries echoed in Spectrum's reply body. Without that array, nothing is
            // reported as failed.
            var requestEntries = response.ResponseObject[HOLD_INVOICES_ARRAY_TOKEN];
            if (requestEntries is null)
            {
                return null;
            }

            // Entries whose Error_Message is missing, empty or whitespace are not errors. Key
            // fields are trimmed before use as dictionary keys, while the Text shows the raw
            // values and the Spectrum message goes into Details.
            return requestEntries
                .Where(i => !string.IsNullOrWhiteSpace(i[ERROR_MESSAGE_TOKEN]?.ToString()))
                .Select(entry => new EntryError
                {
                    //"CRM-7678: Company_Code; Vendor_Code; Invoice_Number; Invoice_Type_Code; Selection_Flag needs to be an exact match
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
                            new()
                            {
                                Text = $"Error in Company_Code: {entry[COMPANY_CODE_TOKEN]} Vendor_Code: {entry[VENDOR_CODE_TOKEN]} Invoice_Number:{entry[INVOICE_NUMBER_TOKEN]} Invoice_Type_Code: {entry[INVOICE_TYPE_CODE_TOKEN]} Selection_Flag: {entry[SELECTION_FLAG_TOKEN]}",
                                Details = new Dictionary<string, object>()
                                {
                                    [ERROR_MESSAGE_TOKEN] = entry[ERROR_MESSAGE_TOKEN]?.ToString()
                                },
                                Source = new List<string> {"Spectrum REST API"}
                            }
                        }
                    }
                });
        }

        /// <summary>
        /// Gets all the successful entries and removes all erronous entries from them.
        /// </summary>
        /// <param name="response"></param>
        /// <param name="errors"></param>
        private static IEnumerable<EntrySuccess>? GetSuccessfulResponses(ApiResponse<JToken> response, IDictionary<InvoiceKey, EntryError> errors)
        {
            if (response.IsUnsuccessful)
            {
                return null;
            }

            // Successes start from the sent entries, which after SanitizeEntries all carry the
            // input's company code. Sent entries that already had an Error_Message are excluded.
            var successfulResponses = response.RequestObject[HOLD_INVOICES_ARRAY_TOKEN]
                .Where(i => string.IsNullOrWhiteSpace(i[ERROR_MESSAGE_TOKEN]?.ToString()))
                .Select(entry => new EntrySuccess
                {
                    CompanyCode = entry[COMPANY_CODE_TOKEN]?.ToString(),
                    VendorCode = entry[VENDOR_CODE_TOKEN]?.ToString().Trim() ?? string.Empty,
                    InvoiceNumber = entry[INVOICE_NUMBER_TOKEN]?.ToString().Trim() ?? string.Empty,
                    InvoiceTypeCode = entry[INVOICE_TYPE_CODE_TOKEN]?.ToString().Trim() ?? string.Empty,
                    SelectionFlag = entry[SELECTION_FLAG_TOKEN]?.ToString().Trim() ?? string.Empty,
                });
            // With no errors, every sent entry is a success and the filter below is skipped.
            if (errors.Count is 0)
            {
                return successfulResponses;
            }

            // Drops sent entries whose key equals an error key under InvoiceKey's dictionary
            // equality. Example: A and B are sent, the reply flags B, and the result is A.
            return successfulResponses.Where(invoice => !errors.ContainsKey(invoice));
        }

        /// <summary>
        /// Changes the input in place and skips array items that are not objects. An entry that
        /// already has a Company_Code property gets it replaced.
        /// </summary>
        private static void SanitizeEntries(JObject inputJObject, string companyCode)
        {
            // The array must exist, since indexing a missing property gives null and Children then
            // throws. The handler checks for the array before calling this.
            foreach (var invoice in inputJObject[HOLD_INVOICES_ARRAY_TOKEN].Children().OfType<JObject>())
            {
                invoice[COMPANY_CODE_TOKEN] = companyCode;
            }
        }
    }
}
