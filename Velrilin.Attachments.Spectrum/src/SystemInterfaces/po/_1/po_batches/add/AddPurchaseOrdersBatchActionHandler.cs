/*
 * Handles a queued action that posts a batch of purchase orders to the Spectrum API and, on
 * success, returns the orders as reread afterwards. The input is checked for purchaseOrders, and a
 * token is fetched for the first order's company. The whole input is then posted through the
 * client resolved as PO_BATCH_API. An HTTP failure or a non-empty purchaseOrderErrors list becomes
 * a failed outcome through HandleFailedApiResponses. On success, each posted order is reread
 * through IPurchaseOrderDataReader. The fresh headers and details are returned as upsert entries
 * for the po_headers and po_details data objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PriviNia.Core;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.Api.Models.Token;
using Velrilin.Attachments.Spectrum.Api.V1.Models;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.Extensions;
using Velrilin.Core.InterfaceSystem;
using GnetLogger;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.po._1.po_batches.add
{
    public class AddPurchaseOrdersBatchActionHandler : SpectrumActionHandlerBase
    {
        /// <summary>
        /// Resolved by the name PO_BATCH_API and used only for the batch post.
        /// </summary>
        private readonly IApiClient _purchaseOrdersBatchApiClient;
        /// <summary>
        /// Rereads each posted order's headers and details so that the success output carries the
        /// stored records.
        /// </summary>
        private readonly IPurchaseOrderDataReader _purchaseOrderDataReader;
        private readonly ILogger _logger;

        public AddPurchaseOrdersBatchActionHandler(IApiClientResolver apiClientResolver,
            IPurchaseOrderDataReader purchaseOrderDataReader, ILogger logger, SpectrumSystemConfig spectrumSystemConfig,
            ServiceConfigurationBase serviceConfig) : base(logger, spectrumSystemConfig, apiClientResolver, serviceConfig)
        {
            _purchaseOrdersBatchApiClient = apiClientResolver.GetApiClientByName("PO_BATCH_API");
            _purchaseOrderDataReader = purchaseOrderDataReader;
            _logger = logger;
        }

        protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(
            ActionInstance actionInstance,
            CancellationToken cancellationToken)
        {
            var input = JObject.Parse(actionInstance.InputJson);
            if (input["purchaseOrders"] == null)
            {
                return QueuedActionHandlerOutcome.Failed(
                    ErrorResponseExtensions.CreateBadRequestResponse("Purchase Orders are required to add a batch."));
            }
            
            // Only the first order's Company_Code selects the token, so the whole batch is
            // authenticated as that company.
            var authToken = await GetAuthenticationToken(input["purchaseOrders"]?[0]?["Company_Code"]?.ToString(), cancellationToken);
            
            if (authToken?.GetErrorResult() != null)
            {
                return QueuedActionHandlerOutcome.Failed(authToken.GetErrorResult());
            }
            
            var response =
                await _purchaseOrdersBatchApiClient.PostAllAsync(input, cancellationToken, authToken?.AccessToken);

            // The body is read as text before the success check, so the raw content is available
            // to the fallback error in HandleFailedApiResponses.
            var content = await response.ResponseMessage.Content.ReadAsStringAsync();
            if (response.IsUnsuccessful)
            {
                return HandleFailedApiResponses(response, content);
            }

            // A successful HTTP status can still carry per-order errors, and a non-empty
            // purchaseOrderErrors array is treated as a failure.
            if (response.ResponseObject?["purchaseOrderErrors"] != null && response.ResponseObject["purchaseOrderErrors"].Any())
            {
                return HandleFailedApiResponses(response, content);
            }
            
            var changedPurchaseOrderHeaders = new List<JToken>();
            var changedPurchaseOrderDetails = new List<JToken>();
            // The serializer, with its DecimalConverter, is handed to the reader for turning the
            // reread rows into JSON.
            var serializer = JsonSerializer.CreateDefault();
            serializer.Converters.Add(new DecimalConverter());
            foreach (var purchaseOrder in input["purchaseOrders"])
            {
                // The connection string comes from the config for each order's own Company_Code,
                // so orders of different companies are reread through their own connections.
                var companyCode = purchaseOrder["Company_Code"].ToString();
                var poNumber = purchaseOrder["PO_Number"].ToString();
                var (changedHeaders, changedDetails) =
                    await _purchaseOrderDataReader.GetCachedSpectrumPurchaseOrders(SystemConfig.GetCompanyConfig(companyCode)
                            .ConnectionString, companyCode, poNumber,
                        serializer, cancellationToken);
                changedPurchaseOrderHeaders.AddRange(changedHeaders);
                changedPurchaseOrderDetails.AddRange(changedDetails);
            }
            
            // Each entry upserts one record at a natural-key URI that matches the key parts in
            // PoCacheWriter, with each part escaped. For example, Company_Code "01" and PO_Number
            // "A/7" give "natural/01/A%2F7", and a detail adds its Line_Number as a third segment.
            var data = new Dictionary<string, object>
            {
                ["po/1/data/po_headers"] = JArray.FromObject(changedPurchaseOrderHeaders.Select(header =>
                {                   
                    var uri =
                        $"natural/{Uri.EscapeDataString(header["Company_Code"].ToString())}/{Uri.EscapeDataString(header["PO_Number"].ToString())}";
                    return new {uri, action = "upsert", body = header};
                })),
                ["po/1/data/po_details"] = JArray.FromObject(changedPurchaseOrderDetails.Select(detail =>
                {                   
                    var uri =
                        $"natural/{Uri.EscapeDataString(detail["Company_Code"].ToString())}/{Uri.EscapeDataString(detail["PO_Number"].ToString())}/{Uri.EscapeDataString(detail["Line_Number"].ToString())}";
                    return new {uri, action = "upsert", body = detail};
                }))
            };
            
            // The output lists one companyCode and poNumber pair for each reread header, not for
            // each input order.
            return QueuedActionHandlerOutcome.Successful(new
            {
                uris = changedPurchaseOrderHeaders.Select(header => new
                {
                    companyCode = header["Company_Code"].ToString(),
                    poNumber = header["PO_Number"].ToString()
                })
            }, data);
        }

        /// <summary>
        /// Starts from an error built from the HTTP response and tries to replace its error list
        /// with messages from the response body. Only the first entry of purchaseOrderErrors is
        /// examined, and source paths point at purchaseOrders[0]. A body without
        /// purchaseOrderErrors is read for its Message field instead. Any exception while reading,
        /// such as a null ResponseObject or a missing field, is logged and replaced by one generic
        /// error carrying the raw content.
        /// </summary>
        private QueuedActionHandlerOutcome HandleFailedApiResponses<T>(ApiResponse<T> apiResponse, string content)
        {
            var error = apiResponse.ResponseMessage.CreateErrorResponse();
            try
            {
                var errors = JObject.FromObject(apiResponse.ResponseObject);
                if (errors.SelectToken("purchaseOrderErrors") != null)
                {
                    var headerError = errors["purchaseOrderErrors"][0]["Error_Message"];
                    var detailsErrors = (JArray) errors["purchaseOrderErrors"][0]["poDetailErrors"];
                    // When the header message is not the detail marker text and some detail entry
                    // has an empty message, the header error is reported alone, with
                    // poDetailErrors removed from its details.
                    if (headerError.ToString() != "Error in PO detail." &&
                        detailsErrors.Any(x => string.IsNullOrEmpty(x["Error_Message"].ToString())))
                    {
                        RecursivelyRemoveField(errors["purchaseOrderErrors"][0], "poDetailErrors");
                        error.Errors = new[]
                        {
                            new Error
                            {
                                Text = headerError.ToString(),
                                Source = new List<string> {"purchaseOrders[0]"},
                                Details = errors["purchaseOrderErrors"][0]
                            }
                        };
                        return QueuedActionHandlerOutcome.Failed(error);
                    }
                    // Otherwise one error is made per detail error: its text is the header message
                    // followed by the detail message, and its source is the detail's index, e.g.
                    // purchaseOrders[0].poDetails[2] for the third entry.
                    var detailsSourceErrors = detailsErrors.Select(x => new Error
                    {
                        Text = $"{headerError} {x["Error_Message"]}",
                        Source = new List<string> {$"purchaseOrders[0].poDetails[{detailsErrors.IndexOf(x)}]"},
                        Details = TransposeDetailErrors(errors["purchaseOrderErrors"][0], x)
                    });
                    error.Errors = detailsSourceErrors;
                }
                else
                {
                    error.Errors = new[]
                    {
                        new Error
                        {
                            Text = errors["Message"].ToString(),
                            Source = new List<string> {"Spectrum REST API"},
                            Details = new {content = errors["Message"].ToString()}
                        }
                    };
                }

                return QueuedActionHandlerOutcome.Failed(error);
            }
            catch (Exception e)
            {
                _logger.Error(e);
                var errors = new List<Error>
                {
                    new Error
                    {
                        Text = "Add PO Batch Error", Source = new List<string> {"Spectrum REST API"}, Details = new {content}
                    }
                };
                error.Errors = errors;
            }

            return QueuedActionHandlerOutcome.Failed(error);
        }

        /// <summary>
        /// Changes the passed order error in place: it removes poDetailErrors, puts the single
        /// detail error under poDetails, and returns the same token.
        /// </summary>
        private JToken TransposeDetailErrors(JToken purchaseOrderError, JToken poDetails)
        {
            RecursivelyRemoveField(purchaseOrderError, "poDetailErrors");
            purchaseOrderError["poDetails"] = poDetails;
            return purchaseOrderError;
        }

        /// <summary>
        /// A token that is not a container is left alone. Matching properties are collected first
        /// and removed after the loop, because removing from a container while enumerating its
        /// children would break the enumeration.
        /// </summary>
        private static void RecursivelyRemoveField(JToken token, string field)
        {
            var container = token as JContainer;
            if (container == null) return;

            var removeList = new List<JToken>();
            foreach (var el in container.OfType<JProperty>())
            {
                if (field == el.Name)
                {
                    removeList.Add(el);
                }

                RecursivelyRemoveField(el, field);
            }

            removeList.ForEach(item => item.Remove());
        }
    }
}
