/*
 * Handles a queued action that adds contracts through the Spectrum contract REST API. The input
 * JSON has its top-level Company_Code moved into each contract and is then sanitized and posted in
 * one call using an authentication token for that company. The reply is split into per-contract
 * errors and successes. If no contract succeeded the action fails with the combined errors.
 * Otherwise each accepted contract is read back from the company's database through the subclass's
 * data reader and returned as cache upserts under the subclass's endpoint, keyed
 * natural/company/customer/job.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.Api.Models.Token;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.contracts.add_many
{
    /// <summary>
    /// Subclasses choose the data reader and the cache endpoint and may extend SanitizeEntries. The
    /// rest of the add flow is implemented here.
    /// </summary>
    public abstract class AddContractHandler : SpectrumActionHandlerBase
    {
        /// <summary>
        /// JSON property names shared by the request body, the API reply and the database rows.
        /// </summary>
        public const string COMPANY_CODE_TOKEN         = "Company_Code";
        public const string CUSTOMER_CODE_TOKEN        = "Customer_Code";
        public const string JOB_NUMBER_TOKEN           = "Job_Number";
        public const string CONTRACTS_ARRAY_TOKEN      = "contracts";
        public const string ERROR_MESSAGE_TOKEN        = "Error_Message";
        
        /// <summary>
        /// Resolved by name once in the constructor and used for the single POST made by each
        /// action.
        /// </summary>
        private readonly IApiClient _contractApi;

        protected abstract IContractDataReader GetDataReader();
        protected abstract string GetCacheChangeEndpoint();

        public AddContractHandler(ILogger logger, SpectrumSystemConfig spectrumSystemConfig, IApiClientResolver apiClientResolver, ServiceConfigurationBase serviceConfig)
            : base(logger, spectrumSystemConfig, apiClientResolver, serviceConfig)
        {
            this._contractApi = apiClientResolver.GetApiClientByName("AR_CONTRACT_API ");

        }

        protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            JObject input = JObject.Parse(actionInstance.InputJson);

            // Company_Code is read before it is removed, so it is not posted as a top-level field.
            // SanitizeEntries then copies it into each contract that lacks its own value.
            var companyCode = input.Value<string>(COMPANY_CODE_TOKEN);
            input.Remove(COMPANY_CODE_TOKEN);

            SanitizeEntries(input, companyCode);

            // A token failure ends the action before anything is posted.
            TokenApiResponseModel authenticationToken = await GetAuthenticationToken(companyCode, cancellationToken);
            if (authenticationToken.GetErrorResult() != null)
            {
                return QueuedActionHandlerOutcome.Failed(authenticationToken.GetErrorResult());
            }
            
            // Sends the whole remaining input, with every contract, in one request.
            ApiResponse<JToken> response = await this._contractApi.PostAllAsync(input, cancellationToken, authenticationToken.AccessToken);
            
            // A non-success HTTP reply fails the whole action. Per-entry errors are examined only
            // when the request itself succeeded.
            ActionErrorResponseV1 unsuccessfulResponse = GetUnsuccessfulResponse(response);
            if (unsuccessfulResponse != null)
            {
                return QueuedActionHandlerOutcome.Failed(unsuccessfulResponse);
            }

            var contracts = CheckResponses(response);

            // Partial success still counts as success. If at least one contract was accepted the
            // outcome is Successful, and the rejected contracts travel in the result's Errors
            // list.
            if (contracts.Successes.Any() == false)
            {
                return QueuedActionHandlerOutcome.Failed(contracts.FlattenErrors());
            }
            
            var cacheChanges = await GetCacheChanges(contracts, companyCode, cancellationToken);

            return QueuedActionHandlerOutcome.Successful(contracts, cacheChanges);
        }

        /// <summary>
        /// Opens one connection from the company's connection string and uses it for every lookup.
        /// Each accepted contract is read back by its key through a new reader from GetDataReader,
        /// and all returned rows are collected in order.
        /// </summary>
        private async Task<Dictionary<string, object>> GetCacheChanges(AddContractResult result, string companyCode, CancellationToken cancellationToken)
        {
            var savedRecords = new List<JToken>(result.Successes.Count);
            using (var connection = new SqlConnection(
                SystemConfig.GetCompanyConfig(companyCode)?.ConnectionString))
            {
                await connection.OpenAsync(cancellationToken);

                foreach (var item in result.Successes)
                {
                    var itemKey = new ContractKey() 
                    {
                        CompanyCode = item.CompanyCode,
                        CustomerCode = item.CustomerCode,
                        JobNumber = item.JobNumber
                    };
                    
                    var cacheChangesFromSpectrum = GetDataReader().GetSpectrumObject(itemKey, connection);
                    savedRecords.AddRange(cacheChangesFromSpectrum);
                }
            }

            // Maps the subclass endpoint to an array of entries such as {CacheKey:
            // 'natural/01/C1/J1', operation: 'upsert', Object: row}.
            return new Dictionary<string, object>() 
            {
                {
                    GetCacheChangeEndpoint(),
                    JArray.FromObject(savedRecords
                        .Select(contract => new 
                        {
                            CacheKey = GetCacheKey(contract),
                            operation = "upsert",
                            Object = contract
                        }))
                }
            };
        }

        /// <summary>
        /// Builds 'natural/' followed by the row's company, customer and job values, untrimmed and
        /// escaped. Uri.EscapeDataString turns a space into %20 and a slash into %2F, so '01', 'AC
        /// ME' and 'J/1' give 'natural/01/AC%20ME/J%2F1'. Each row must carry all three properties,
        /// because a missing one leaves ToString called on null.
        /// </summary>
        private static string GetCacheKey(JToken contract)
        {
            var cacheKey = new StringBuilder("natural/");
            cacheKey.Append(Uri.EscapeDataString(contract[COMPANY_CODE_TOKEN].ToString()));
            cacheKey.Append("/");
            cacheKey.Append(Uri.EscapeDataString(contract[CUSTOMER_CODE_TOKEN].ToString()));
            cacheKey.Append("/");
            cacheKey.Append(Uri.EscapeDataString(contract[JOB_NUMBER_TOKEN].ToString()));
            
            return cacheKey.ToString();
        }

        /// <summary>
        /// Errors are keyed by contract key so that a success sharing a key with an error can be
        /// excluded. Only the error values are kept in the result.
        /// </summary>
        private static AddContractResult CheckResponses(ApiResponse<JToken> response)
        {
            var errors = GetResponsesWithErrorMessages(response)
                .ToDictionary(item => (ContractKey)item);

            var successes = GetSuccessfulResponses(response, errors)
                .ToList();

            var groupedErrors = errors.Select(item => item.Value).ToList();

            return new AddContractResult() { Errors = groupedErrors, Successes = successes };
        }

        /// <summary>
        /// The error text prefers the reply's message property, then its error property, then the
        /// whole reply body as text, and falls back to a fixed message when there is no body. The
        /// code is the HTTP status code as text.
        /// </summary>
        private static ActionErrorResponseV1 GetUnsuccessfulResponse(ApiResponse<JToken> response)
        {
            if (response.IsSuccessful)
            {
                return null;
            }

            return new ActionErrorResponseV1 
            {
                Code = response.ResponseMessage.StatusCode.ToString(),
                Errors = new List<ActionError> 
                {
                    new ActionError() 
                    {
                        Text = (response?.ResponseObject?["message"] 
                                ?? response?.ResponseObject?["error"] 
                                ?? response.ResponseObject)?.ToString() ?? "An unknown error ocurred on Contract API",
                        Source = new List<string> { "Spectrum REST API" }
                    }
                }
            };
        }

        /// <summary>
        /// An entry counts as failed when its Error_Message is present and not blank. Key values
        /// are trimmed for matching, while Text shows the values as received, and the message
        /// itself goes into Details.
        /// </summary>
        private static IEnumerable<EntryError> GetResponsesWithErrorMessages(ApiResponse<JToken> responses)
        {
            var contracts = responses.ResponseObject[CONTRACTS_ARRAY_TOKEN];
            if (contracts is null)
            {
                return null;
            }

            return contracts
                .Where(i => !string.IsNullOrWhiteSpace(i[ERROR_MESSAGE_TOKEN]?.ToString()))
                .Select(entry => new EntryError
                {
                    CompanyCode = entry[COMPANY_CODE_TOKEN]?.ToString().Trim() ?? string.Empty,
                    CustomerCode = entry[CUSTOMER_CODE_TOKEN]?.ToString().Trim() ?? string.Empty,
                    JobNumber = entry[JOB_NUMBER_TOKEN]?.ToString().Trim() ?? string.Empty,
                    ActionError = new ActionErrorResponseV1
                    {
                        Code = "Bad Request",
                        Errors = new List<ActionError>(1) 
                        {
                            new ActionError() 
                            {
                                Text = $"Error in Company_Code: {entry[COMPANY_CODE_TOKEN]} Customer_Code: {entry[CUSTOMER_CODE_TOKEN]} Job_Number:{entry[JOB_NUMBER_TOKEN]}",
                                Details = new Dictionary<string, object>()
                                {
                                    { ERROR_MESSAGE_TOKEN, entry[ERROR_MESSAGE_TOKEN].ToString() }
                                },
                                Source = new List<string>() { "Spectrum REST API" }
                            }
                        }
                    }
                });
        }

        /// <summary>
        /// Candidates come from the contracts array of the request that was sent, not from the
        /// reply: each entry whose Error_Message is blank or absent. When any errors exist, a
        /// candidate whose key is among the error keys is dropped.
        /// </summary>
        private static IEnumerable<EntrySuccess> GetSuccessfulResponses(ApiResponse<JToken> response, IDictionary<ContractKey, EntryError> errors)
        {
            if (response.IsUnsuccessful)
            {
                return null;
            }

            var successes = response
                .RequestObject[CONTRACTS_ARRAY_TOKEN]
                .Where(i => string.IsNullOrWhiteSpace(i[ERROR_MESSAGE_TOKEN]?.ToString()))
                .Select(entry => new EntrySuccess()
                {
                    CompanyCode = entry[COMPANY_CODE_TOKEN]?.ToString().Trim() ?? string.Empty,
                    CustomerCode = entry[CUSTOMER_CODE_TOKEN]?.ToString().Trim() ?? string.Empty,
                    JobNumber = entry[JOB_NUMBER_TOKEN]?.ToString().Trim() ?? string.Empty
                });

            if (errors.Count == 0)
            {
                return successes;
            }

            return successes.Where(contract => errors.ContainsKey(contract) == false);
        }
        
        /// <summary>
        /// Sets Company_Code to the action's top-level value on each contract object whose own
        /// value is missing or JSON null. A contract that already names a company keeps it. The
        /// fixed-price handler extends this method and calls it first.
        /// </summary>
        public virtual void SanitizeEntries(JObject inputJObject, string companyCode)
        {
            foreach (var contract in inputJObject[CONTRACTS_ARRAY_TOKEN].Children().OfType<JObject>()) {
                if (contract[COMPANY_CODE_TOKEN]?.Value<string>() == null) {
                    contract[COMPANY_CODE_TOKEN] = companyCode;
                }
            }
        }
    }
    
    /// <summary>
    /// CheckResponses fills both lists.
    /// </summary>
    public class AddContractResult
    {
        public List<EntrySuccess> Successes { get; set; }
        
        public List<EntryError> Errors { get; set; }

        /// <summary>
        /// Merges every entry's error list into one response, in entry order. The code is taken
        /// from the first entry and is null when there are no errors.
        /// </summary>
        public ActionErrorResponseV1 FlattenErrors()
        {
            var actionErrors = Errors.SelectMany(item => item.ActionError.Errors).ToList();
            var actionErrorCode = Errors.FirstOrDefault()?.ActionError.Code;

            return new ActionErrorResponseV1()
            {
                Code = actionErrorCode,
                Errors = actionErrors
            };
        }
    }
    
    /// <summary>
    /// A contract key together with the error response built for that contract.
    /// </summary>
    public class EntryError : ContractKey
    {
        public ActionErrorResponseV1 ActionError { get; set; }
    }

    /// <summary>
    /// Carries only the key of a contract that the API accepted.
    /// </summary>
    public class EntrySuccess : ContractKey
    {
    }
}
