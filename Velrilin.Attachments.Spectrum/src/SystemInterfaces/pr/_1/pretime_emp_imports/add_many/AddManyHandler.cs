/*
 * Posts a batch of pre-time card entries for one company to the Spectrum REST API and reports the
 * import rows that follow it. Before posting, the handler records the company's highest System_Key
 * in PR_PRE_TC_IMPORT_ERR_MC. It then reshapes the input entries, gets an access token and posts
 * them in one call. On success it reads back every row above that baseline and turns them into
 * "upsert" cache changes and a list of Company_Code/System_Key pairs. On failure it wraps the
 * API's error body into a single Error. The baseline must be read before the post, or the new rows
 * could not be told apart from older ones.
 */
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System.Diagnostics;
using PriviNia.Core.ApiSystemModels;
using Velrilin.Attachments.Spectrum.Api.V1.Models;
using Velrilin.Attachments.Spectrum.Extensions;
using System.Text;
using System;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.pretime_emp_imports.add_many
{
    public class AddManyHandler : SpectrumActionHandlerBase
    {
        private const string API_COMPANY_CODE_TOKEN = "companyCode";
        private const string DAY_OF_MONTH_TOKEN = "dayOfMonth";
        private const string COMPANY_CODE_TOKEN = "Company_Code";
        private const string SYSTEM_KEY = "System_Key";
        private const string PRE_TIME_CARDS_TOKEN = "preTimeCards";
        private const string ERRORS_TOKEN = "errors";
        private const string ERROR_SOURCE = "Spectrum REST API";
        private readonly IApiClient _preTimeCardsApi;
        private readonly PretimeEmpImportsDataReader _dataReader;
        public AddManyHandler(ILogger logger, SpectrumSystemConfig spectrumSystemConfig, IApiClientResolver apiClientResolver, ServiceConfigurationBase serviceConfig)
            : base(logger, spectrumSystemConfig, apiClientResolver, serviceConfig)
        {
            // The resolver receives this exact name, trailing space included.
            _preTimeCardsApi = apiClientResolver.GetApiClientByName("PR_PRETIME_CARDS_API ");
            _dataReader = new PretimeEmpImportsDataReader(spectrumSystemConfig, logger);
        }

        protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var inputJObject = JObject.Parse(actionInstance.InputJson);
            string companyCode = inputJObject.Value<string>(API_COMPANY_CODE_TOKEN);
            // Only a missing preTimeCards property is rejected. An empty array passes this check
            // and is still posted.
            if (inputJObject[PRE_TIME_CARDS_TOKEN] == null)
            {
                return QueuedActionHandlerOutcome.Failed(ErrorResponseExtensions.CreateBadRequestResponse("Pre Time Cards are required."));
            }
            // Taken before the post. It is null when the company has no rows yet, and a null
            // baseline later means every row is reported.
            var start = _dataReader.GetLastSystemKey(companyCode);
            var data = CreateProperInput(inputJObject, companyCode);

            var tokenResult = await GetAuthenticationToken(companyCode, cancellationToken);
            if (tokenResult.GetErrorResult() != null)
            {
                return QueuedActionHandlerOutcome.Failed(tokenResult.GetErrorResult());
            }

            // The timing is logged in finally, so the elapsed time is written even when
            // PostAllAsync throws. The exception then propagates.
            var diag = Stopwatch.StartNew();
            ApiResponse<JToken> apiResponse;
            try
            {
                apiResponse = await _preTimeCardsApi.PostAllAsync(data, cancellationToken, tokenResult.AccessToken);
            }
            finally
            {
                diag.Stop();
                Logger.Info($"pretime_emp_imports Post Time: {diag.Elapsed}");
            }

            return apiResponse.IsSuccessful
                ? GetSuccessfulOutcome(companyCode, start)
                : GetFailedOutcome(apiResponse);
        }

        /// <summary>
        /// Only JObject elements of preTimeCards are kept, and other elements are skipped. Each
        /// kept entry is modified in place and gets companyCode set to the action's company.
        /// JObject.Add throws if an entry already carries companyCode.
        /// </summary>
        private static JArray CreateProperInput(JObject inputJObject, string companyCode)
        {
            JArray repeatedPropLocations = new JArray();
            foreach (var repeated in inputJObject.SelectToken(PRE_TIME_CARDS_TOKEN).AsJEnumerable().OfType<JObject>())
            {
                SanitizeEntry(repeated);
                repeated.Add(API_COMPANY_CODE_TOKEN, companyCode);
                repeatedPropLocations.Add(repeated);
            }
            return repeatedPropLocations;
        }

        private static void SanitizeEntry(JObject entry)
        {
            // The dayOfMonth field is passed through FixDateFormat before posting.
            entry.FixDateFormat(DAY_OF_MONTH_TOKEN);
        }

        /// <summary>
        /// The resulting Errors list always holds exactly one Error. If the body converts to a
        /// JObject, its "errors" token is used when present, and otherwise the whole body is used.
        /// </summary>
        private QueuedActionHandlerOutcome GetFailedOutcome(ApiResponse<JToken> apiResponse)
        {
            var errorResponse = apiResponse.ResponseMessage.CreateErrorResponse();
            try
            {
                // JObject.FromObject throws when the body is not a JSON object, for example an
                // array or null. Control then goes to the catch, which wraps the raw
                // ResponseObject instead.
                var asJObject = JObject.FromObject(apiResponse.ResponseObject);
                errorResponse.Errors = new List<Error>
                {
                    asJObject.SelectToken(ERRORS_TOKEN) != null
                        ? CreateErrorObject(asJObject.SelectToken(ERRORS_TOKEN))
                        : CreateErrorObject(asJObject)
                };
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
                errorResponse.Errors = new List<Error>()
                {
                    CreateErrorObject(apiResponse.ResponseObject)
                };

            }

            return QueuedActionHandlerOutcome.Failed(errorResponse);
        }

        private static Error CreateErrorObject(object errorObject)
        {
            // Every error gets the same text and source. The API's own detail is kept only under
            // Details.ErrorObject.
            return new Error
            {
                Text = "Add PR Pre Time Card Error",
                Source = new List<string> { ERROR_SOURCE },
                Details = new
                {
                    ErrorObject = errorObject
                }
            };
        }

        /// <summary>
        /// Builds "natural/{Company_Code}/{System_Key}" with each part escaped by
        /// Uri.EscapeDataString, so a "/" inside a value cannot add a segment. For example,
        /// Company_Code "A B" and System_Key "7" give "natural/A%20B/7".
        /// </summary>
        private static string GetCacheKey(JToken invoice)
        {
            var builder = new StringBuilder("natural/");
            builder.Append(Uri.EscapeDataString(invoice[COMPANY_CODE_TOKEN].ToString()));
            builder.Append("/");
            builder.Append(Uri.EscapeDataString(invoice[SYSTEM_KEY].ToString()));
            return builder.ToString();
        }

        private QueuedActionHandlerOutcome GetSuccessfulOutcome(string companyCode, string lastSystemKey)
        {
            // Every row for the company with a System_Key above the baseline is returned, whatever
            // inserted it. ToList reads them once, so the cache changes and the response describe
            // the same rows.
            var items = _dataReader.GetNewerPreTimeImports(companyCode, lastSystemKey).ToList();

            // The cache changes sit under the "pr/1/data/pre-time_emp_imports" key, with one
            // upsert per row, each keyed by GetCacheKey.
            var cacheChanges = new Dictionary<string, object>
            {
                { "pr/1/data/pre-time_emp_imports", JArray.FromObject(items.Select(preTime => new {
                    cacheKey = GetCacheKey(preTime),
                    op = "upsert",
                    value = preTime
                }).ToList()) }
            };
            // The response lists only the two key fields of each returned row.
            return QueuedActionHandlerOutcome.Successful(new AddManyHandlerResponse
            {
                Items = items.Select(c => new AddManyHandlerItem
                {
                    Company_Code = c[COMPANY_CODE_TOKEN].ToString(),
                    System_Key = c[SYSTEM_KEY].ToString()
                }).ToList()
            }, cacheChanges);
        }
    }

    /// <summary>
    /// The outcome payload of AddManyHandler, listing the key pair of each import row found after a
    /// successful post.
    /// </summary>
    public class AddManyHandlerResponse
    {
        public IEnumerable<AddManyHandlerItem> Items { get; set; }
    }

    public class AddManyHandlerItem
    {
        public string Company_Code { get; set; }
        public string System_Key { get; set; }
    }
}
