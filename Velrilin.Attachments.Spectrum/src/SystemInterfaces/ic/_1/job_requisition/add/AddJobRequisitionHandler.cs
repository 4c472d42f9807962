/*
 * Runs a queued request to add a job requisition and works out which requisition it produced by
 * comparing reads taken before and after the call. It parses the action's JSON input, gets an
 * access token for its company, and reads the requisitions for the input's company, batch code and
 * source warehouse. It then sends the request through the IC action client and reads the same set
 * again. A requisition in the second read with no equal in the first is taken as the result and
 * sent on as an upsert cache change. This method does not catch exceptions.
 */
using GnetLogger;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.Api.Models.Token;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.DataExchange;
using Velrilin.Core.InterfaceSystem;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ic._1.job_requisition.add
{
    public class AddJobRequisitionHandler : SpectrumActionHandlerBase
    {
        private readonly IIcActionHandlerClient _actionHandlerClient;
        private readonly JobRequisitionDataReader _dataReader;

        public AddJobRequisitionHandler(ILogger logger,
            SpectrumSystemConfig spectrumSystemConfig,
            IApiClientResolver apiClientResolver,
            ServiceConfigurationBase serviceConfig,
            IIcActionHandlerClient icActionHandlerClient) : base(logger,
            spectrumSystemConfig,
            apiClientResolver,
            serviceConfig)
        {
            _actionHandlerClient = icActionHandlerClient;
            _dataReader = new JobRequisitionDataReader(spectrumSystemConfig, logger);
        }

        protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(ActionInstance actionInstance,
            CancellationToken cancellationToken)
        {
            var jobRequisitionObj = JObject.Parse(actionInstance.InputJson);
            var authenticationToken = await GetAuthenticationToken(jobRequisitionObj["Company_Code"].ToString(), cancellationToken);
            if (authenticationToken.GetErrorResult() != null)
            {
                return QueuedActionHandlerOutcome.Failed(authenticationToken.GetErrorResult());
            }

            // This read has to happen before the client call; without this snapshot, every
            // matching requisition would look new.
            List<JToken> beforeRecords = await GetCurrentRecords(jobRequisitionObj, cancellationToken);

            SpectrumDataExchangeResult spectrumResult = _actionHandlerClient.ICJobRequisitions(jobRequisitionObj, authenticationToken.AccessToken);
            if (!spectrumResult.Succeeded)
            {
                return QueuedActionHandlerOutcome.Failed(spectrumResult.Error);
            }

            var afterRecords = await GetCurrentRecords(jobRequisitionObj, cancellationToken);
            // A header counts as new unless some earlier record has the same keys and the same
            // number of lines, so a header that gained a line is picked too. For example, if R1
            // had 2 lines before and 3 after, R1 is chosen. Company_Code is compared untrimmed and
            // the other keys trimmed. When several records differ, the last one found is used.
            var currentRecord = afterRecords.Where(f => !beforeRecords.Any(b =>
                    b["Company_Code"].ToString() == f["Company_Code"].ToString()
                && b["Transfer_Type"].ToString().Trim() == f["Transfer_Type"].ToString().Trim()
                && b["Transaction_Reference"].ToString().Trim() == f["Transaction_Reference"].ToString().Trim()
                && b["Requisition_Sequence"].ToString().Trim() == f["Requisition_Sequence"].ToString().Trim()
                && b["Details"]?.Count() == f["Details"]?.Count()))
                .LastOrDefault();

            var cacheChange = GetCacheChanges(actionInstance, currentRecord, "upsert");

            // When no new record is found, the outcome is still successful, with the key fields
            // below set to null, after this error is logged.
            if (currentRecord == null)
            {
                Logger.Error($"Job Requisition record not found after saving. CompanyCode: '{jobRequisitionObj["Company_Code"]}', Batch_Code: '{jobRequisitionObj["Batch_Code"]}', From_Warehouse: '{jobRequisitionObj["From_Warehouse"]}', Item_Code: '{jobRequisitionObj["Item_Code"]}', Transaction_Quantity: '{jobRequisitionObj["Transaction_Quantity"]}'");
            }

            return QueuedActionHandlerOutcome.Successful(
                new
                {
                    Company_Code = jobRequisitionObj["Company_Code"].ToString(),
                    Transfer_Type = currentRecord?["Transfer_Type"]?.ToString(),
                    Transaction_Reference = currentRecord?["Transaction_Reference"]?.ToString(),
                    Requisition_Sequence = currentRecord?["Requisition_Sequence"]?.ToString(),
                    Batch_Code = jobRequisitionObj["Batch_Code"].ToString(),
                    From_Warehouse = jobRequisitionObj["From_Warehouse"].ToString(),
                    Item_Code = jobRequisitionObj["Item_Code"].ToString(),
                    Transaction_Quantity = jobRequisitionObj["Transaction_Quantity"].ToString()
                },
                cacheChange
            );
        }

        /// <summary>
        /// Reads with the connection string from the input company's config. A missing input field
        /// throws on ToString before any query runs.
        /// </summary>
        private async Task<List<JToken>> GetCurrentRecords(JObject input,
            CancellationToken cancellationToken)
        {
            string companyCode = input["Company_Code"].ToString();
            string batchCode = input["Batch_Code"].ToString();
            string fromWarehouse = input["From_Warehouse"].ToString();
            string itemCode = input["Item_Code"].ToString();

            var currentRecords = (await _dataReader.GetSpectrumObjectsFiltered(SystemConfig.GetCompanyConfig(companyCode).ConnectionString,
                companyCode, batchCode, fromWarehouse, itemCode, cancellationToken))
                .ToList();
            return currentRecords;
        }
    }
}
