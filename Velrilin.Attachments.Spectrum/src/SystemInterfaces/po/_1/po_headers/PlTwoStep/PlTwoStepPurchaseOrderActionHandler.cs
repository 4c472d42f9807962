/*
 * Sends a queued packing-list submission to the Spectrum purchase order API and turns the reply
 * into a per-entry outcome. InternalHandleQueuedActionAsync parses the action input and moves the
 * root Company_Code onto every packing-list entry. It then fetches an access token for that
 * company and posts the whole document through the PO header client. An HTTP-level failure becomes
 * a single error. Otherwise CheckResponses splits the returned entries by whether they carry an
 * Error_Message, and the action fails only when no entry succeeded.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.Api.Models.Token;
using Velrilin.Attachments.Spectrum.Api.PO.V1.PurchaseOrder;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.Extensions;
using Velrilin.Core.InterfaceSystem;


namespace Velrilin.Attachments.Spectrum.SystemInterfaces.po._1.po_headers.PlTwoStep
{
    public class PlTwoStepPurchaseOrderActionHandler : SpectrumActionHandlerBase
    {
        /// <summary>
        /// Name of the packing-list array property, used when reading the input, the sent request
        /// and the response alike.
        /// </summary>
        private const string PACKING_LIST_ARRAY_TOKEN = "purchaseOrdersPackingLists";

        //fields
        private const string COMPANY_CODE_TOKEN = "Company_Code";
        private const string PO_NUMBER_TOKEN = "PO_Number";
        private const string RECEIPT_NUMBER_TOKEN = "Receipt_Number";
        private const string RECEIPT_DATE_TOKEN = "Receipt_Date";
        private const string PACK_LIST_TOKEN = "Pack_List_Number";
        private const string REMARKS_TOKEN = "Remarks";
        private const string PO_LINE_NUMBER_TOKEN = "PO_Line_Number";
        private const string ITEM_CODE_TOKEN = "Item_Code";
        private const string QUANTITY_RECIEVED_TOKEN = "Quantity_Received";
        private const string ERROR_MESSAGE_TOKEN = "Error_Message";

        private readonly PurchaseOrderHeaderApiClient _purchaseOrderApiClient;
        private readonly IHttpClientFactory _httpClientFactory;
        private ServiceConfigurationBase _serviceConfig;

        public PlTwoStepPurchaseOrderActionHandler(IHttpClientFactory httpClientFactory, ILogger logger, SpectrumSystemConfig spectrumSystemConfig,
            IApiClientResolver apiClientResolver, ServiceConfigurationBase serviceConfig)
            : base(logger, spectrumSystemConfig, apiClientResolver, serviceConfig)
        {
            // The as cast leaves this field null when the client registered under that name is of
            // another type.
            _purchaseOrderApiClient = apiClientResolver.GetApiClientByName("PO_HEADER_API") as PurchaseOrderHeaderApiClient;
            _httpClientFactory = httpClientFactory;
            _serviceConfig = serviceConfig;
        }

        /// <summary>
        /// Order matters here: the company code is read and removed before validation and
        /// sanitizing, and the token must be obtained before posting. The HTTP status is checked
        /// before CheckResponses, which reads the entries of the response body.
        /// </summary>
        protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(
            ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            //Parse input
            JObject inputJObject = JObject.Parse(actionInstance.InputJson);
            var companyCode = inputJObject.Value<string>(COMPANY_CODE_TOKEN);
            // Removing it keeps Company_Code out of the root of the posted body; SanitizeEntries
            // copies the captured value onto each entry instead, and a missing Company_Code leaves
            // companyCode null.
            inputJObject.Remove(COMPANY_CODE_TOKEN);

            // The array check must come before sanitizing because SanitizeEntries dereferences the
            // array token without a null check.
            if (inputJObject[PACKING_LIST_ARRAY_TOKEN] == null)
            {
                return QueuedActionHandlerOutcome.Failed(ErrorResponseExtensions.CreateBadRequestResponse("PO Packing Lists are required."));
            }

            SanitizeEntries(inputJObject, companyCode);

            //Token
            TokenApiResponseModel tokenApiResponseModel = await GetAuthenticationToken(companyCode, cancellationToken);
            if (tokenApiResponseModel.GetErrorResult() != null)
            {
                return QueuedActionHandlerOutcome.Failed(tokenApiResponseModel.GetErrorResult());
            }

            //Request
            var response = await _purchaseOrderApiClient.PostAllAsync(inputJObject, cancellationToken, tokenApiResponseModel.AccessToken);
            var failedResponse = GetUnsuccessfulResponse(response);
            if (failedResponse != null)
            {
                return QueuedActionHandlerOutcome.Failed(failedResponse);
            }

            var result = CheckResponses(response);
            // Partial success still counts as success: with three entries of which one has an
            // Error_Message, two successes and one error go into the Successful outcome. The
            // flattened errors are returned only when every entry failed or the returned entry
            // list is empty.
            if (!result.Successes.Any())
            {
                return QueuedActionHandlerOutcome.Failed(result.FlattenErrors());
            }

            return QueuedActionHandlerOutcome.Successful(result);
        }

        /// <summary>
        /// Returns null for a successful response so the caller continues. Otherwise it wraps the
        /// status code name, such as BadRequest for HTTP 400, with one error whose text is taken
        /// from the body.
        /// </summary>
        private static ActionErrorResponseV1 GetUnsuccessfulResponse(ApiResponse<JToken> response)
        {
            if (response.IsSuccessful)
            {
                return null;
            }

            var errorResponse = new ActionErrorResponseV1()
            {
                Code = response.ResponseMessage.StatusCode.ToString(),
                Errors = new List<ActionError>()
                {
                    new ActionError()
                    {
                        // The error text falls back in order: the body's message property, then
                        // its error property, then the whole body as text, then a fixed default
                        // when ResponseObject is null.
                        Text = (response?.ResponseObject?["message"] ?? response?.ResponseObject?["error"] ??
                               response?.ResponseObject)?.ToString() ?? "An unknown error ocurred on Invoice API",
                        Source = new List<string>()
                        {
                            "Spectrum REST API"
                        }
                    }
                }
            };

            return errorResponse;
        }

        /// <summary>
        /// Errors default to an empty list when the response has no packing-list array, because
        /// GetResponsesWithErrorMessages returns null in that case.
        /// </summary>
        private static PackingListResult CheckResponses(ApiResponse<JToken> response)
        {
            //Linq to query entry with error and entry without error

            var responsesWithErrorMessages = GetResponsesWithErrorMessages(response);
            // Successes are built from the response array entries that carry no error message, or
            // from the sent request entries when the response has no such array.
            var successfulResponses = GetSuccessfulResponses(response)?.ToList();
            var errors = responsesWithErrorMessages?.Select(item => item).ToList() ?? new List<EntryError>();
            var packingListResult = new PackingListResult()
            {
                Errors = errors,
                Successes = successfulResponses
            };
            return packingListResult;
        }

        /// <summary>
        /// Yields one EntryError for each returned entry whose Error_Message is non-blank; a
        /// whitespace-only message counts as no error. Each error gets the fixed code Bad Request,
        /// the raw Company_Code in its text and the message in Details.
        /// </summary>
        private static IEnumerable<EntryError> GetResponsesWithErrorMessages(ApiResponse<JToken> response)
        {
            var entriesResponse = response.ResponseObject[PACKING_LIST_ARRAY_TOKEN];
            if (entriesResponse == null)
            {
                return null;
            }

            return entriesResponse
                .Where(i => !string.IsNullOrWhiteSpace(i[ERROR_MESSAGE_TOKEN]?.ToString()))
                .Select(entry => new EntryError()
                {
                    CompanyCode = entry[COMPANY_CODE_TOKEN]?.ToString().Trim(),
                    ActionError = new ActionErrorResponseV1()
                    {
                        Code = "Bad Request",
                        Errors = new List<ActionError>()
                        {
                            new ActionError()
                            {
                                Text = $"Error in Company_Code: {entry[COMPANY_CODE_TOKEN]}",
                                Details = new Dictionary<string, object>()
                                {
                                    {ERROR_MESSAGE_TOKEN, entry[ERROR_MESSAGE_TOKEN]?.ToString()}
                                },
                                Source = new List<string>()
                            {
                                "Spectrum REST API"
                            }
                            }
                        }
                    }
                });
        }

        /// <summary>
        /// Keeps the entries whose Error_Message is missing or blank, the exact complement of
        /// GetResponsesWithErrorMessages. Each field is copied as a string, with an empty string
        /// for absent fields except CompanyCode, which stays null.
        /// </summary>
        private static IEnumerable<EntrySuccess> GetSuccessfulResponses(ApiResponse<JToken> response)
        {
            if (response.IsUnsuccessful)
            {
                return null;
            }

            return (response.ResponseObject[PACKING_LIST_ARRAY_TOKEN] ?? response.RequestObject[PACKING_LIST_ARRAY_TOKEN])
                .Where(i => string.IsNullOrWhiteSpace(i[ERROR_MESSAGE_TOKEN]?.ToString()))
                .Select(entry => new EntrySuccess()
                {
                    CompanyCode = entry[COMPANY_CODE_TOKEN]?.ToString(),
                    PO_Number = entry[PO_NUMBER_TOKEN]?.ToString() ?? "",
                    Receipt_Number = entry[RECEIPT_NUMBER_TOKEN]?.ToString() ?? "",
                    Receipt_Date = entry[RECEIPT_DATE_TOKEN]?.ToString() ?? "",
                    Pack_List_Number = entry[PACK_LIST_TOKEN]?.ToString() ?? "",
                    Remarks = entry[REMARKS_TOKEN]?.ToString() ?? "",
                    PO_Line_Number = entry[PO_LINE_NUMBER_TOKEN]?.ToString() ?? "",
                    Item_Code = entry[ITEM_CODE_TOKEN]?.ToString() ?? "",
                    Quantity_Received = entry[QUANTITY_RECIEVED_TOKEN]?.ToString() ?? ""
                });
        }

        /// <summary>
        /// Only JObject elements of the array receive the company code, and any other element is
        /// posted unchanged. JObject.Add throws if an entry already has a Company_Code property.
        /// </summary>
        private static void SanitizeEntries(JObject inputJObject, string companyCode)
        {
            foreach (var jEntry in inputJObject[PACKING_LIST_ARRAY_TOKEN].Children().OfType<JObject>())
            {
                jEntry.Add(COMPANY_CODE_TOKEN, companyCode);
            }
        }

        //Response Json Models
        private class PackingListResult
        {
            public List<EntrySuccess> Successes { get; set; }
            public List<EntryError> Errors { get; set; }

            /// <summary>
            /// Merges every entry's error list into one response and takes the code from the first
            /// entry, so with no errors the code is null and the list is empty.
            /// </summary>
            public ActionErrorResponseV1 FlattenErrors()
            {
                var errors = Errors.SelectMany(item => item.ActionError.Errors).ToList();
                var code = Errors.FirstOrDefault()?.ActionError.Code;
                var result = new ActionErrorResponseV1()
                {
                    Code = code,
                    Errors = errors
                };
                return result;
            }
        }

        /// <summary>
        /// Pairs an error response with the Company_Code read from the failed entry, trimmed of
        /// surrounding whitespace.
        /// </summary>
        private class EntryError
        {
            public string CompanyCode { get; set; }
            public ActionErrorResponseV1 ActionError { get; set; }
        }

        /// <summary>
        /// One successfully posted packing-list line, with each field as a string named after the
        /// entry property it came from.
        /// </summary>
        private class EntrySuccess
        {
            public string CompanyCode { get; set; }
            public string PO_Number { get; set; }
            public string Receipt_Number { get; set; }
            public string Receipt_Date { get; set; }
            public string Pack_List_Number { get; set; }
            public string Remarks { get; set; }
            public string PO_Line_Number { get; set; }
            public string Item_Code { get; set; }
            public string Quantity_Received { get; set; }
        }
    }
}
