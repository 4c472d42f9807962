/*
 * Handles a queued "add job" action. It parses the input JSON, normalises phone and date fields,
 * gets an authentication token for the job's company, and sends the job through AddJob. It then
 * reads the job back from the database. The stored row becomes an upsert cache change, and its
 * company code and job number form the outcome. A token error or a failed add ends the action
 * before any read-back.
 */
using GnetLogger;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.DataExchange;
using Velrilin.Attachments.Spectrum.Extensions;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.jobs.add
{
    public class AddJobsHandler : SpectrumActionHandlerBase
    {
        private readonly IJcActionHandlerClient _actionHandlerClient;
        private readonly JobsDataReader _dataReader;

        public AddJobsHandler(ILogger logger, SpectrumSystemConfig spectrumSystemConfig, IJcActionHandlerClient actionHandlerClient, IApiClientResolver apiClientResolver, ServiceConfigurationBase serviceConfig) : base(logger,
            spectrumSystemConfig,
            apiClientResolver,
            serviceConfig
        )
        {
            _actionHandlerClient = actionHandlerClient;
            _dataReader = new JobsDataReader(spectrumSystemConfig, logger);
        }

        /// <summary>
        /// Strips dashes, parentheses and spaces from each listed field that is present, so "(555)
        /// 123-4567" becomes "5551234567". A JSON null becomes an empty string.
        /// </summary>
        private static void FixPhoneNumbers(JObject jObject, params string[] elements)
        {
            foreach (var element in elements)
            {
                if (jObject.TryGetValue(element, out var result))
                {
                    jObject[element] = result.ToString().Replace("-", "").Replace("(", "").Replace(")", "").Replace(" ", ""); ;
                }
            }
        }

        /// <summary>
        /// Parses each listed field with the current culture and rewrites it as MM/dd/yyyy under
        /// the invariant culture. Missing or unparseable values are left as they are. Remove
        /// followed by Add moves the property to the end of the object.
        /// </summary>
        private static void FixDateFormat(JObject input, params string[] elements)
        {
            foreach (var element in elements)
            {
                var dateString = input.Value<string>(element);
                if (DateTime.TryParse(dateString, out var dateResult))
                {
                    input.Remove(element);
                    input.Add(element, dateResult.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture));
                }
            }
        }

        private static void SanitizeFields(JObject input)
        {
            FixPhoneNumbers(input, "Fax_Phone", "Phone", "Job_Site_Phone");
            FixDateFormat(input, "Est_Start_Date", "Est_Complete_Date", "Start_Date", "Complete_Date", "Create_Date");
        }

        protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var jobJObject = JObject.Parse(actionInstance.InputJson);

            SanitizeFields(jobJObject);

            // Company_Code must be present in the input, because the token is requested for that
            // company.
            var authToken = await GetAuthenticationToken(jobJObject["Company_Code"].ToString(), cancellationToken);

            if (authToken.GetErrorResult() != null)
            {
                return QueuedActionHandlerOutcome.Failed(authToken.GetErrorResult());
            }

            // The job is sent only after sanitising and a successful token request.
            SpectrumDataExchangeResult result = _actionHandlerClient.AddJob(jobJObject, authToken.AccessToken);
            
            if (!result.Succeeded)
            {
                return QueuedActionHandlerOutcome.Failed(result.Error);
            }

            // Reads the saved job back with its custom fields, so the cache receives the stored
            // form rather than the submitted JSON.
            var cacheJob = _dataReader.GetSingleJob(jobJObject["Company_Code"].ToString(), jobJObject["Job_Number"].ToString() );

            var cacheChanges = GetCacheChanges(
                actionInstance,
                cacheJob,
                "upsert"
            );

            // The identifiers returned come from the database row, not from the input.
            return QueuedActionHandlerOutcome.Successful(
                new
                {
                    CompanyCode = cacheJob["Company_Code"],
                    JobNumber = cacheJob["Job_Number"],
                },
                cacheChanges
            );
        }
    }
}
