#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.Api.Models.Token;
using Velrilin.Attachments.Spectrum.Api.V1.Models;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.Extensions;
using Velrilin.Core.InterfaceSystem;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ic._1.inv_transactions.upsert;

/// <summary>
/// Provides a handler that processes Inventory Transaction requests.
/// </summary>
public class UpsertInventoryTransactionsHandler : SpectrumActionHandlerBase
{
    private readonly IApiClient _apiClient;
    private readonly IInventoryTransactionsDataReader _datareader;
    
    #region CONSTRUCTORS

    public UpsertInventoryTransactionsHandler(
        ILogger logger, 
        SpectrumSystemConfig spectrumSystemConfig, 
        IApiClientResolver apiClientResolver, 
        PriviNia.Core.ApiSystemModels.ServiceConfigurationBase serviceConfig, 
        IInventoryTransactionsDataReader datareader) : 
        base(logger, spectrumSystemConfig, apiClientResolver, serviceConfig)
    {
        // The lookup name is passed exactly as written, trailing space included, so any change to
        // it must match the name the resolver was registered under.
        _apiClient = apiClientResolver.GetApiClientByName("IC_INVENTORY_API ");
        _datareader = datareader;
    }
    
    #endregion

    /// <summary>
    /// Posts the queued inventory transactions and returns the resulting cache changes.
    /// </summary>
    protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(
        ActionInstance actionInstance, 
        CancellationToken cancellationToken)
    {
        // The action input is parsed as one JSON object, and this same object is later posted to
        // the API as the request body.
        var input = JObject.Parse(actionInstance.InputJson);
        // If there is no inventoryTransactions property, the action fails as a bad request before
        // any token is requested or any API call is made.
        if (input["inventoryTransactions"] == null)
        {
            return QueuedActionHandlerOutcome.Failed(ErrorResponseExtensions.CreateBadRequestResponse("inventory Transactions are required to add a batch."));
        }
        
        foreach (var item in input["inventoryTransactions"])
        {
            // Transactions with a missing or empty transactionDetails array are skipped, and the
            // remaining transactions are still processed.
            if (item["transactionDetails"] == null || !item["transactionDetails"].Any()) continue;
            
            foreach (var detail in item["transactionDetails"])
            {
                // Dates are rewritten in place on the parsed input, so the corrected format is
                // what gets posted.
                detail.FixDateFormat("Transaction_Date");
            }
        }

        // The token is requested for the company code of the first transaction only, and the whole
        // batch is posted under that one token.
        var token = await GetAuthenticationToken(input["inventoryTransactions"]?[0]?["Company_Code"]?.ToString(), 
            cancellationToken);
        if (token?.GetErrorResult() != null)
        {
            return QueuedActionHandlerOutcome.Failed(token.GetErrorResult());
        }

        var response = await _apiClient.PostAllAsync(input, 
            cancellationToken,
            token?.AccessToken);
        
        // The body is read before the status is checked so that the failure path can take it as an
        // argument.
        var content = await response.ResponseMessage.Content.ReadAsStringAsync();
        if (response.IsUnsuccessful)
        {
            return HandleFailedApiResponses(response, content);
        }
        // A successful HTTP status can still carry row-level failures inside the array, so each
        // returned row is checked for a non-empty Error_Message.
        if (response.ResponseObject?["inventoryTransactions"] != null)
        {
            // Inventory transactions item returned is an array of results, so we check each one to see if it errored.
            var errorFound = response.ResponseObject?["inventoryTransactions"].Any(o => 
                !string.IsNullOrEmpty(o["Error_Message"]?.ToString())) ?? false;
            if (errorFound)
            {
                return HandleFailedApiResponses(response, content);
            }
        }

        // Only transactions that carry a Transaction_Reference are looked up again afterwards, so
        // any without one produce no cache change.
        var records = input["inventoryTransactions"]!
            .Where(x => x["Transaction_Reference"] != null);

        var cacheChanges = GetCacheChanges(
            await GetUpsertedRecords(records, cancellationToken));
        
        return QueuedActionHandlerOutcome.Successful(new { }, cacheChanges);
    }
    
    /// <summary>
    /// Retrieves a collection of cache changes based on a list of records.
    /// </summary>
    private static Dictionary<string, object> GetCacheChanges(List<JToken> records)
    {
        // The cache key is
        // natural/{Company_Code}/{Transfer_Type}/{Transaction_Reference}/{Transaction_Sequence},
        // with each part URI-escaped. For example, a reference of "A/1" becomes "A%2F1". Each of
        // these four fields must be present on every record, because a missing one throws here.
        var changes =  records?.Select(r => new
        {
            Key = $@"natural/{
                Uri.EscapeDataString(r["Company_Code"]!.ToString())}/{
                Uri.EscapeDataString(r["Transfer_Type"]!.ToString())}/{
                Uri.EscapeDataString(r["Transaction_Reference"]!.ToString())}/{
                Uri.EscapeDataString(r["Transaction_Sequence"]!.ToString())}",
            Action = "upsert",
            Data = r
        }).ToList();

        return new Dictionary<string, object>
        {
            // Path is defined by ourselves
            {
                "ic/1/data/inv_transactions", JArray.FromObject(changes)
            }
        };
    }
    
    /// <summary>
    /// Asynchronously retrieves a list of upserted records based on the provided input.
    /// </summary>
    /// <param name="input">The list of JTokens representing the input records.</param>
    /// <param name="cancellationToken">A CancellationToken to cancel the operation.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains a list of upserted JToken records.</returns>
    private async Task<List<JToken>> GetUpsertedRecords(IEnumerable<JToken> input, CancellationToken cancellationToken)
    {
        var records = new List<JToken>();
        foreach (var item in input)
        {
            var companyCode = item["Company_Code"].ToString();
            var transRef = item["Transaction_Reference"].ToString();
            
            // Each reference is read back from the database for its own company, so a batch that
            // spans several companies reads each one from its own connection string.
            var spectrumRecords = await _datareader.GetSpectrumObjects(SystemConfig.GetCompanyConfig(companyCode).ConnectionString, 
                companyCode,
                transRef, 
                cancellationToken);
            // A null result from the reader adds no records, and the transaction is not reported
            // as an error.
            if (spectrumRecords != null)
            {
                records.AddRange(spectrumRecords);
            }
        }

        return records;
    }

    /// <summary>
    /// Handles failed API responses by parsing the error response and generating a QueuedActionHandlerOutcome.
    /// Logs any exceptions encountered during parsing and returns a QueuedActionHandlerOutcome.Failed
    /// containing the ErrorResponse.
    /// </summary>
    /// <param name="apiResponse">The API response to handle.</param>
    /// <param name="content">The content of the API response.</param>
    /// <returns>QueuedActionHandlerOutcome.Failed with the ErrorResponse object.</returns>
    private QueuedActionHandlerOutcome HandleFailedApiResponses<T>(ApiResponse<T> apiResponse, string content)
    {
        var errorResponse = ErrorResponseExtensions.CreateErrorResponse(apiResponse.ResponseMessage);

        try
        {
            // When the response carries an inventoryTransactions array, there is one Error per
            // returned row, sourced as inventoryTransactions[index] and matched by position. Rows
            // with no message get empty text.
            var body = JObject.FromObject(apiResponse.ResponseObject)?["inventoryTransactions"];

            if (body != null)
            {
                // successful return code 200 but internal API error response
                errorResponse.Errors = body.Select((x, i) => new Error
                {
                    Text = $"{x["Error_Message"]}",
                    Source = new List<string>
                    {
                        $"inventoryTransactions[{i}]"
                    },
                }).ToList();
            }
            else
            {
                // Without the array, the response must contain a message property. If it is
                // missing, the exception is caught below and the generic error is returned
                // instead.
                var message = JObject.FromObject(apiResponse.ResponseObject)["message"]!.ToString();
                errorResponse.Errors = new Error[]
                {
                    new()
                    {
                        Text = message,
                        Source = new List<string>
                        {
                            "Spectrum REST API"
                        },
                        Details = new List<string> { message }
                    }
                };
            }

            return QueuedActionHandlerOutcome.Failed(errorResponse);
        }
        catch (Exception ex)
        {
            // A response that cannot be parsed is logged, and the action still fails with a fixed
            // error text that carries the exception message.
            Logger.Error(ex);

            errorResponse.Errors = new List<Error>
            {
                new()
                {
                    Text = "Add PO Batch Error",
                    Source = new List<string>
                    {
                        "Spectrum REST API"
                    },
                    Details = new List<string>
                    {
                        ex.Message
                    }
                }
            };
        }

        return QueuedActionHandlerOutcome.Failed(errorResponse);
    }
}
