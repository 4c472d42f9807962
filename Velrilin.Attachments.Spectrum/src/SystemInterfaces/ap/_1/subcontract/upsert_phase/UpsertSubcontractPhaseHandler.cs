/*
 * Handles a queued subcontract phase upsert. It parses the input and, when Phase_Code is absent,
 * fills it from an existing subcontract record. It then authenticates for the company, sends the
 * phase through the AP client, and re-reads the subcontract. The re-read record is used to build a
 * cache change and a result keyed by company, vendor, subcontract and phase. Four cases end in
 * failed outcomes: a missing phase code with no record to take one from, an authentication error,
 * an API error, and a missing record after the write.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.subcontract.upsert_phase
{
    public class UpsertSubcontractPhaseHandler : SpectrumActionHandlerBase
    {
        private readonly IApActionHandlerClient _actionHandlerClient;
        private readonly SubcontractDataReader _dataReader;

        public UpsertSubcontractPhaseHandler(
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
            var subcontractPhase = JObject.Parse(actionInstance.InputJson);

            // Value<string> returns null for a missing property instead of throwing, so these keys
            // may be null when they reach the reader.
            var companyCode = subcontractPhase.Value<string>("Company_Code");
            var vendorCode = subcontractPhase.Value<string>("Vendor_Code");
            var subcontractNumber = subcontractPhase.Value<string>("Subcontract_Number");

            // Both a null and an empty Phase_Code trigger the lookup.
            if (string.IsNullOrEmpty(subcontractPhase.Value<string>("Phase_Code")))
            {
                // The phase code is taken from whatever single record the reader returns for this
                // company, vendor and subcontract number. The ?. below covers the case where no
                // record is found.
                var firstMatching = _dataReader.GetSingleRecord(companyCode, vendorCode, subcontractNumber);

                var phaseCode = firstMatching?.Value<string>("Phase_Code");

                // This check covers both no record found and a record whose Phase_Code is empty.
                if (string.IsNullOrEmpty(phaseCode))
                {
                    return Error("Phase_Code", "'Phase_Code' was not provided and could not be found in any existing Subcontract.");
                }

                // The indexer sets the property whether it was missing or present but empty, so
                // an empty-string Phase_Code in the input is replaced.
                subcontractPhase["Phase_Code"] = phaseCode;
            }

            // This reads the same Company_Code as companyCode above.
            var authenticationResult =
                await GetAuthenticationToken(subcontractPhase.Value<string>("Company_Code"), cancellationToken);

            if (authenticationResult.GetErrorResult() != null)
            {
                return QueuedActionHandlerOutcome.Failed(authenticationResult.GetErrorResult());
            }

            // The payload sent includes any Phase_Code filled in above.
            var result = _actionHandlerClient.AddSubcontractPhase(subcontractPhase, authenticationResult.AccessToken);

            if (!result.Succeeded)
            {
                return QueuedActionHandlerOutcome.Failed(result.Error);
            }

            // This second read happens after the write and always runs. The earlier lookup ran
            // only when Phase_Code was missing.
            var subcontract = _dataReader.GetSingleRecord(companyCode, vendorCode,
                subcontractNumber);

            // The phase has already been sent at this point, so this failure comes after the write
            // reached the API.
            if (subcontract == null)
            {
                return Error("Vendor_Code, Subcontract_Number ",
                    "Subcontract not found on cache change. Company_Code: " + companyCode + ", Vendor_Code: " + vendorCode +
                    ", Subcontract_Number: " + subcontractNumber);
            }

            object cacheChanges = GetCacheChanges(actionInstance, subcontract, "upsert");

            // phaseCode comes from the input, possibly filled in above. The other three values
            // come from the re-read record.
            return QueuedActionHandlerOutcome.Successful(
                new
                {
                    companyCode = subcontract["Company_Code"].ToString(),
                    vendorCode = subcontract["Vendor_Code"].ToString(),
                    subcontractNumber = subcontract["Subcontract_Number"].ToString(),
                    phaseCode = subcontractPhase.Value<string>("Phase_Code")
                }, cacheChanges);
        }
        /// <summary>
        /// Builds a Bad Request failure whose single error names the given field and reason.
        /// </summary>
        private QueuedActionHandlerOutcome Error(string field, string reason)
        {
            return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
            {
                Code = "Bad Request",
                Errors = new List<ActionError>
                {
                    new ActionError
                    {
                        Source = new List<string>
                        {
                            field
                        },
                        Text = reason
                    }
                }
            });
        }
    }
}
