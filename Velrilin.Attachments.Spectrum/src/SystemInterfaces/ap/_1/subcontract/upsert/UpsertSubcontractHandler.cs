/*
 * Handles a queued subcontract upsert. It parses the input JSON, rewrites two date fields, gets an
 * access token for the company, and sends the subcontract through the AP client. It then reads the
 * stored subcontract back and returns its key together with a cache change. If authentication or
 * the API call fails, it returns a failed outcome carrying that error. If the row is missing after
 * a successful call, it returns a Bad Request.
 */
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.Api;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Core.InterfaceSystem;
using System.Collections.Generic;
using System;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.subcontract.upsert
{
    public class UpsertSubcontractHandler : SpectrumActionHandlerBase
    {
        private readonly IApActionHandlerClient _actionHandlerClient;
        private readonly SubcontractDataReader _dataReader;

        public UpsertSubcontractHandler(
            ILogger logger,
            SpectrumSystemConfig spectrumSystemConfig,
            IApiClientResolver apiClientResolver,
            ServiceConfigurationBase serviceConfig,
            IApActionHandlerClient actionHandlerClient)
            : base(logger, spectrumSystemConfig, apiClientResolver, serviceConfig)
        {
            _actionHandlerClient = actionHandlerClient;
            _dataReader = new SubcontractDataReader(spectrumSystemConfig, logger);
        }

        protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(
            ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            // JObject.Parse throws on invalid JSON or on a non-object root, and nothing here
            // catches that.
            var subcontract = JObject.Parse(actionInstance.InputJson);

            // Dates are rewritten before the API call, so the payload that is sent carries the
            // normalized form.
            FixDateFormat(subcontract);

            // Company_Code must be present. The indexer returns null for a missing property, and
            // ToString would then throw.
            var authenticationResult =
                await GetAuthenticationToken(subcontract["Company_Code"].ToString(), cancellationToken);

            if (authenticationResult.GetErrorResult() != null)
            {
                return QueuedActionHandlerOutcome.Failed(authenticationResult.GetErrorResult());
            }

            // AddSubcontract is called synchronously and its result is used directly.
            var result = _actionHandlerClient.AddSubcontract(subcontract, authenticationResult.AccessToken);
            if (!result.Succeeded)
            {
                return QueuedActionHandlerOutcome.Failed(result.Error);
            }

            var companyCode = subcontract["Company_Code"].ToString();
            var vendorCode = subcontract["Vendor_Code"].ToString();
            var subcontractNumber = subcontract["Subcontract_Number"].ToString();
            // The record is read back after the write, so the cache change is built from stored
            // data. It is looked up by the company, vendor and subcontract number taken from the
            // input.
            var subcontractPhase = _dataReader.GetSingleRecord(companyCode, vendorCode,
                subcontractNumber);

            // At this point the subcontract has already been sent, so this failure comes after the
            // write reached the API.
            if (subcontractPhase == null)
            {
                return Error("Vendor_Code, Subcontract_Number ",
                    "Subcontract not found on cache change. Company_Code: " + companyCode + ", Vendor_Code: " + vendorCode +
                    ", Subcontract_Number: " + subcontractNumber);
            }

            object cacheChanges = GetCacheChanges(actionInstance, subcontractPhase, "upsert");

            // The returned identifiers come from the re-read record, not from the input.
            return QueuedActionHandlerOutcome.Successful(
            new
            {
                companyCode = subcontractPhase["Company_Code"].ToString(),
                vendorCode = subcontractPhase["Vendor_Code"].ToString(),
                subcontractNumber = subcontractPhase["Subcontract_Number"].ToString()
            }, cacheChanges);
        }

        /// <summary>
        /// Rewrites Sent_Date and Date_Issued as MM/dd/yyyy using the invariant culture. A value
        /// that is missing or does not parse is left as it is. Parsing uses the current culture, so
        /// which inputs are accepted depends on it.
        /// </summary>
        void FixDateFormat(JObject input)
        {
            // This local function shares the outer method's name. The string calls below resolve
            // to it, not to the outer method.
            void FixDateFormat(string token)
            {
                if (DateTime.TryParse(input.Value<string>(token), out DateTime value))
                {
                    input[token] = value.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            FixDateFormat("Sent_Date");
            FixDateFormat("Date_Issued");
        }

        /// <summary>
        /// Wraps one field name and one message in a failed outcome with code "Bad Request".
        /// </summary>
        private QueuedActionHandlerOutcome Error(string source, string message)
        {
            return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
            {
                Code = "Bad Request",
                Errors = new List<ActionError> {
                    new ActionError()
                    {
                        Source = new List<string>{source},
                        Text = message
                    }
                }
            });
        }
    }
}
