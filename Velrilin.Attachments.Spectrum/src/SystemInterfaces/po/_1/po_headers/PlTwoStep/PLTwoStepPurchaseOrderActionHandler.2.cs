/*
 * Handles a queued action that posts purchase order packing lists to the Spectrum REST API and
 * sorts the reply into accepted and rejected entries. InternalHandleQueuedActionAsync parses the
 * input, moves the top-level Company_Code onto every packing-list entry, gets a token for that
 * company and posts the whole body through the PO_HEADER_API client. An unsuccessful response
 * becomes a single error from GetUnsuccessfulResponse; otherwise CheckResponses splits the
 * returned entries by whether they carry an Error_Message. The action fails only when no entry was
 * accepted, so a mix of accepted and rejected entries is reported as a success that still lists
 * the rejections.
 */
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.Api.PO.V1.PurchaseOrder;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Velrilin.Attachments.Spectrum.Extensions;
using PriviNia.Core.ApiSystemModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.po._1.po_headers.PlTwoStep
{
    public class PlTwoStepPurchaseOrderActionHandler : SpectrumActionHandlerBase
    {
        /// <summary>
        /// These are the JSON property names read from the request and the response; the
        /// packing-list array must be present in the input, or the action fails at once.
        /// </summary>
        private const string PACKING_LIST_ARRAY_TOKEN = "purchaseOrdersPackingLists";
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


        public PlTwoStepPurchaseOrderActionHandler(IHttpClientFactory httpClientFactory,
            ILogger logger,
            SpectrumSystemConfig spectrumSystemConfig, 
            IApiClientResolver apiClientResolver, 
            ServiceConfigurationBase serviceConfig) : base(logger, spectrumSystemConfig, apiClientResolver, serviceConfig)
        {
            // The as cast leaves this null if the client registered under PO_HEADER_API is of
            // another type.
            _purchaseOrderApiClient =
                apiClientResolver.GetApiClientByName("PO_HEADER_API") as PurchaseOrderHeaderApiClient;
            _httpClientFactory = httpClientFactory;
            _serviceConfig = serviceConfig;
        }

        ///<inheritdoc/>
        protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            // Company_Code is taken off the top level and later added to each entry by
            // SanitizeEntries, so the posted body carries it only per entry.
            var input = JObject.Parse(actionInstance.InputJson);

            var companyCode = input.Value<string>(COMPANY_CODE_TOKEN);
            input.Remove(COMPANY_CODE_TOKEN);

            // This check runs before SanitizeEntries, which indexes this array and would fail on
            // null.
            if (input[PACKING_LIST_ARRAY_TOKEN] == null)
            {
                return QueuedActionHandlerOutcome.Failed(
                    ErrorResponseExtensions.CreateBadRequestResponse("PO Packing Lists are required."));
            }

            SanitizeEntries(input, companyCode);
            
            //2. Request Token
            var tokenReponse =
                await GetAuthenticationToken(companyCode, cancellationToken);

            // A token error ends the action before anything is posted.
            if (tokenReponse.GetErrorResult() != null)
            {
                return QueuedActionHandlerOutcome.Failed(tokenReponse.GetErrorResult());
            }

            var response = await _purchaseOrderApiClient.PostAllAsync(input, cancellationToken, tokenReponse.AccessToken);

            // An unsuccessful reply stops here, so entries are inspected only once the call itself
            // has succeeded.
            var errorResult = GetUnsuccessfulResponse(response);

            if (errorResult != null)
            {
                return QueuedActionHandlerOutcome.Failed(errorResult);
            }

            var result = CheckResponses(response);

            // For example, if one of three entries has an Error_Message, the result is two
            // successes and one error, and the outcome is Successful with both lists. If all three
            // have an Error_Message, the outcome is Failed, with the errors flattened.
            if (!result.Successes.Any())
            {
                return QueuedActionHandlerOutcome.Failed(result.FlattenErrors());
            }

            return QueuedActionHandlerOutcome.Successful(result);
        }

        /// <summary>
        /// Returns null for a successful response. Otherwise Code is the status code's enum name,
        /// and Text is the first available of the body's message, the body's error, the whole body,
        /// then fixed text. For example, a 400 reply with {"error":"x"} and no message gives Code
        /// BadRequest and Text x.
        /// </summary>
        private static ActionErrorResponseV1 GetUnsuccessfulResponse(ApiResponse<JToken> response)
        {
            if (response.IsSuccessful) return null;
            return new ActionErrorResponseV1
            {
                Code = response.ResponseMessage.StatusCode.ToString(),
                Errors = new List<ActionError>
                {
                    new()
                    {
                        Text = response?.ResponseObject?["message"]?.ToString() ?? response?.ResponseObject?["error"]?.ToString()
                               ?? response?.ResponseObject?.ToString() ?? "An unknown error ocurred on Invoice API",
                        Source = new List<string>{"Spectrum REST API"}
                    }
                }
            };
        }

        /// <summary>
        /// Rejections and acceptances are both read from the response body, falling back to the
        /// request body for acceptances when the response has no packing-list array.
        /// </summary>
        private static PackingListResult CheckResponses(ApiResponse<JToken> response)
        {

            IEnumerable<EntryError> errors = GetResponsesWithErrorMessages(response);
            // Successes is null when response.IsUnsuccessful is set.
            List<EntrySuccess> successes = GetSuccessfulResponses(response)?.ToList();

            // GetResponsesWithErrorMessages returns null when the response has no packing-list
            // array, which is treated as no errors.
            List<EntryError> errorList =
                (errors ?? Enumerable.Empty<EntryError>()).Select(item => item).ToList();
            return new PackingListResult
            {
                Errors = errorList,
                Successes = successes
            };
        }

        /// <summary>
        /// Represents one rejected entry: its trimmed company code, plus a response holding a
        /// single error that describes it.
        /// </summary>
        private class EntryError
        {
            public string CompanyCode { get; set; }
            public ActionErrorResponseV1 ActionError { get; set; }
        }

        /// <summary>
        /// Represents one accepted entry, with the response fields copied as strings.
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
        
        private class PackingListResult
        {
            public List<EntrySuccess> Successes { get; set; }
            
            public List<EntryError> Errors { get; set; }

            /// <summary>
            /// Merges every rejected entry's errors into one list and takes Code from the first
            /// entry, which here is always Bad Request from GetResponsesWithErrorMessages. With no
            /// rejected entries, Code is null and the list is empty.
            /// </summary>
            public ActionErrorResponseV1 FlattenErrors()
            {
                var errors = Errors
                    .SelectMany(item => item.ActionError.Errors).ToList();

                string errorCode = Errors.FirstOrDefault()?.ActionError.Code;
                
                return new ActionErrorResponseV1
                {
                    Code = errorCode,
                    Errors = errors
                };
            }
        }

        private static IEnumerable<EntryError> GetResponsesWithErrorMessages(ApiResponse<JToken> response)
        {
            var packingListArray = response.ResponseObject[PACKING_LIST_ARRAY_TOKEN];

            if (packingListArray == null) return null;

            // Only entries with a non-blank Error_Message count. The error text names the entry's
            // untrimmed Company_Code, while EntryError.CompanyCode holds the trimmed one.
            return packingListArray
                .Where(i => !string.IsNullOrWhiteSpace(i[ERROR_MESSAGE_TOKEN]?.ToString()))
                .Select(entry => new EntryError
                {
                    CompanyCode = entry[COMPANY_CODE_TOKEN]?.ToString().Trim(),
                    ActionError = new ActionErrorResponseV1
                    {
                        Code = "Bad Request",
                       Errors = new List<ActionError>{
                            new()
                            {
                                Text = $"Error in {COMPANY_CODE_TOKEN}: {entry[COMPANY_CODE_TOKEN]}",
                                Details = new Dictionary<string, object>
                                {
                                    {ERROR_MESSAGE_TOKEN, entry[ERROR_MESSAGE_TOKEN]?.ToString()}
                                },
                                Source = new List<string>{"Spectrum REST API"}
                            }
                        }
                    }
                });
        }
        
        /// <summary>
        /// Accepted entries come from the response entries with no Error_Message (the request
        /// entries when the response has no packing-list array); fields that are
        /// missing become empty strings, except CompanyCode.
        /// </summary>
        private static IEnumerable<EntrySuccess> GetSuccessfulResponses(ApiResponse<JToken> response)
        {
            if (response.IsUnsuccessful) return null;

            // When the response has its own array, each entry lands in exactly one of the two
            // lists, because this filter is the complement of the error filter.
            return (response.ResponseObject?[PACKING_LIST_ARRAY_TOKEN] ?? response.RequestObject[PACKING_LIST_ARRAY_TOKEN])
                .Where(i => string.IsNullOrWhiteSpace(i[ERROR_MESSAGE_TOKEN]?.ToString()))
                .Select(entry => new EntrySuccess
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
        /// Adds the action's company code to every object in the packing-list array and skips
        /// children that are not objects; JObject.Add throws if an entry already has a Company_Code
        /// property.
        /// </summary>
        private static void SanitizeEntries(JObject inputJObject, string companyCode)
        {
            foreach (var item in inputJObject[PACKING_LIST_ARRAY_TOKEN].Children().OfType<JObject>())
            {
                item.Add(COMPANY_CODE_TOKEN, companyCode);
            }
        }
    }
}
