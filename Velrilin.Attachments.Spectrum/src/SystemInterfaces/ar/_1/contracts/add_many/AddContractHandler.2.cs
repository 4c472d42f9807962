/*
 * Handles a queued action that adds contracts through the Spectrum contract REST API, then
 * refreshes the cache with the saved rows. The input's top-level Company_Code is taken out and
 * used three ways: to fill missing per-contract codes, to request an access token, and to pick the
 * database connection. After the post, the action fails on an HTTP failure or when no contract
 * succeeded. Otherwise the accepted keys are re-read through the subclass's data reader and
 * returned as upsert cache changes under the subclass's endpoint. Subclasses supply the reader and
 * the endpoint, and may extend SanitizeEntries.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.contracts.add_many {

  using System.Collections.Generic;
  using System.Data.SqlClient;
  using System.Linq;
  using System.Text;
  using System.Threading;
  using System.Threading.Tasks;
  using Api;
  using Api.Models;
  using Api.Models.Token;
  using ConfigModels;
  using Core.InterfaceSystem;
  using GnetLogger;
  using PriviNia.Core.ApiSystemModels;
  using PriviNia.Core.SystemInterface;
  using Newtonsoft.Json.Linq;

  public abstract class AddContractHandler : SpectrumActionHandlerBase {
    public const string COMPANY_CODE_TOKEN = "Company_Code";
    public const string CUSTOMER_CODE_TOKEN = "Customer_Code";
    public const string JOB_NUMBER_TOKEN = "Job_Number";
    public const string CONTRACTS_ARRAY_TOKEN = "contracts";

    public const string ERROR_MESSAGE_TOKEN = "Error_Message";

    private readonly IApiClient _contractApi;

    protected abstract IContractDataReader GetDataReader();
    
    protected abstract string GetCacheChangeEndpoint();

    public AddContractHandler(ILogger logger, SpectrumSystemConfig spectrumSystemConfig, IApiClientResolver apiClientResolver, ServiceConfigurationBase serviceConfig)
      : base(logger, spectrumSystemConfig, apiClientResolver, serviceConfig)
    {
      _contractApi = apiClientResolver.GetApiClientByName("AR_CONTRACT_API ");
    }

    protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
    {
      var input = JObject.Parse(actionInstance.InputJson);
      var companyCode = input.Value<string>(COMPANY_CODE_TOKEN);
      // Removing the code means the posted body keeps only the remaining top-level properties.
      // Each contract carries its own Company_Code after SanitizeEntries.
      input.Remove(COMPANY_CODE_TOKEN);

      // Must run before the post, so that each contract object sent has a Company_Code.
      SanitizeEntries(input, companyCode);

      var tokenResponse = await GetAuthenticationToken(companyCode, cancellationToken);
      if (tokenResponse.GetErrorResult() != null)
        return QueuedActionHandlerOutcome.Failed(tokenResponse.GetErrorResult());

      var response = await _contractApi.PostAllAsync(input, cancellationToken, tokenResponse.AccessToken);

      var responseError = GetUnsuccessfulResponse(response);
      if (responseError != null)
        return QueuedActionHandlerOutcome.Failed(responseError);

      var result = CheckResponses(response);
      // A partial result still succeeds. With one accepted and one rejected contract, the action
      // is reported successful and the rejected entry stays in result.Errors.
      if (!result.Successes.Any())
        return QueuedActionHandlerOutcome.Failed(result.FlattenErrors());

      var cacheChanges = await GetCacheChanges(result, companyCode, cancellationToken);

      return QueuedActionHandlerOutcome.Successful(result, cacheChanges);
    }

    private async Task<Dictionary<string, object>> GetCacheChanges(AddContractResult result, string companyCode, CancellationToken cancellationToken)
    {
      var savedRecords = new List<JToken>(result.Successes.Count);

      // The connection string comes from the company config for the input's code. The connection
      // is opened once and shared by every per-contract read.
      using (var connection = new SqlConnection(SystemConfig.GetCompanyConfig(companyCode)?.ConnectionString))
      {
        await connection.OpenAsync(cancellationToken);

        foreach (var item in result.Successes)
        {
          var key = new ContractKey { CompanyCode = item.CompanyCode, CustomerCode = item.CustomerCode, JobNumber = item.JobNumber };

          // Each accepted key is re-queried with a new reader. A key with no stored row adds
          // nothing, so savedRecords can be shorter than Successes.
          var savedRecord = GetDataReader().GetSpectrumObject(key, connection);
          savedRecords.AddRange(savedRecord);
        }
      }

      // Produces a single entry: the subclass endpoint maps to an array of objects with key,
      // action "upsert" and data, one per row read back.
      var cacheChanges = new Dictionary<string, object>
      {
        {
          GetCacheChangeEndpoint(),
          JArray.FromObject(
            savedRecords.Select(contract => new
            {
              key = GetCacheKey(contract),
              action = "upsert",
              data = contract
            }))
        }
      };

      return cacheChanges;
    }

    /// <summary>
    /// Builds natural/{company}/{customer}/{job} from the row's values, escaping each part: codes
    /// 01, AB C and J/1 give natural/01/AB%20C/J%2F1. Values are not trimmed, so padding in stored
    /// codes appears as %20.
    /// </summary>
    private static string GetCacheKey(JToken contract)
    {
      var idBuilder = new StringBuilder("natural/");
      idBuilder.Append(System.Uri.EscapeDataString(contract[COMPANY_CODE_TOKEN].ToString()));
      idBuilder.Append("/");
      idBuilder.Append(System.Uri.EscapeDataString(contract[CUSTOMER_CODE_TOKEN].ToString()));
      idBuilder.Append("/");
      idBuilder.Append(System.Uri.EscapeDataString(contract[JOB_NUMBER_TOKEN].ToString()));
      return idBuilder.ToString();
    }

    private static AddContractResult CheckResponses(ApiResponse<JToken> response)
    {
      // Errors are keyed by their trimmed contract key, and two failed entries with the same key
      // make ToDictionary throw.
      var errors = GetResponsesWithErrorMessages(response)
        .ToDictionary(item => (ContractKey) item);

      // Successes are taken from the posted request entries, so an accepted contract is one that
      // was sent and has no matching error entry in the response.
      var successes = GetSuccessfulResponses(response, errors).ToList();

      var failures = errors.Select(item => item.Value).ToList();
      return new AddContractResult { Errors = failures, Successes = successes };
    }

    /// <summary>
    /// Returns null for a successful HTTP response. Otherwise Code is the status code's string
    /// form. The text is the response's message property, else its error property, else the whole
    /// response body, else a fixed fallback.
    /// </summary>
    private static ActionErrorResponseV1 GetUnsuccessfulResponse(ApiResponse<JToken> response)
    {
      if (response.IsSuccessful)
        return null;

      var errorResponse = new ActionErrorResponseV1
      {
        Code = response.ResponseMessage.StatusCode.ToString(),
        Errors = new List<ActionError> 
        { 
          new ActionError
          {
            Text = (response?.ResponseObject?["message"] ?? response?.ResponseObject?["error"] ?? response?.ResponseObject)?.ToString() ?? "An unknown error ocurred on Contract API",
            Source = new List<string>{"Spectrum REST API"}
          }
        }
      };

      return errorResponse;
    }

    private static IEnumerable<EntryError> GetResponsesWithErrorMessages(ApiResponse<JToken> responses)
    {
      var contracts = responses.ResponseObject[CONTRACTS_ARRAY_TOKEN];
      if (contracts == null)
      {
        return null;
      }

      // Only response entries with a non-blank Error_Message count as failures. Key fields are
      // trimmed for matching, but the error text quotes them untrimmed.
      var failures = contracts
        .Where(i => !string.IsNullOrWhiteSpace(i[ERROR_MESSAGE_TOKEN]?.ToString()))
        .Select(entry => new EntryError()
        {
          CompanyCode = entry[COMPANY_CODE_TOKEN]?.ToString().Trim() ?? string.Empty,
          CustomerCode = entry[CUSTOMER_CODE_TOKEN]?.ToString().Trim() ?? string.Empty,
          JobNumber = entry[JOB_NUMBER_TOKEN]?.ToString().Trim() ?? string.Empty,
          ActionError = new ActionErrorResponseV1
          {
            Code = "Bad Request",
            Errors = new List<ActionError>
            {
              new ActionError
              {
                Text = $"Error in {COMPANY_CODE_TOKEN}: {entry[COMPANY_CODE_TOKEN]} {CUSTOMER_CODE_TOKEN}: {entry[CUSTOMER_CODE_TOKEN]} {JOB_NUMBER_TOKEN}:{entry[JOB_NUMBER_TOKEN]}",
                Details = new Dictionary<string, object>
                {
                  {ERROR_MESSAGE_TOKEN, entry[ERROR_MESSAGE_TOKEN].ToString() }
                },
                Source = new List<string> { "Spectrum REST API" }
              }
            }
          },
          
        });

      return failures;
    }

    private static IEnumerable<EntrySuccess> GetSuccessfulResponses(ApiResponse<JToken> response, IDictionary<ContractKey, EntryError> errors)
    {
      if (response.IsUnsuccessful)
        return null;

      var successes = response.RequestObject[CONTRACTS_ARRAY_TOKEN]
        .Where(i => string.IsNullOrWhiteSpace(i[ERROR_MESSAGE_TOKEN]?.ToString()))
        .Select(entry => new EntrySuccess
        {
          CompanyCode = entry[COMPANY_CODE_TOKEN]?.ToString().Trim() ?? string.Empty,
          CustomerCode = entry[CUSTOMER_CODE_TOKEN]?.ToString().Trim() ?? string.Empty,
          JobNumber = entry[JOB_NUMBER_TOKEN]?.ToString().Trim() ?? string.Empty
        });

      if (errors.Count == 0)
        return successes;

      // Lookup uses ContractKey's typed Equals, which compares only the three strings. So an
      // EntrySuccess matches an EntryError with the same trimmed codes. Example: posting
      // (01,C1,J1) and (01,C2,J2), with an error returned for (01,C2,J2), leaves only (01,C1,J1).
      return successes.Where(contract => !errors.ContainsKey(contract));
    }

    /// <summary>
    /// Fills in the action's company code on each object in contracts whose Company_Code is missing
    /// or JSON null. Items that are not objects are skipped, and existing codes are kept.
    /// </summary>
    public virtual void SanitizeEntries(JObject inputJObject, string companyCode)
    {
      foreach (var entry in inputJObject[CONTRACTS_ARRAY_TOKEN].Children().OfType<JObject>())
      {
        if (entry[COMPANY_CODE_TOKEN]?.Value<string>() == null)
          entry[COMPANY_CODE_TOKEN] = companyCode;
      }
    }
  }
}
