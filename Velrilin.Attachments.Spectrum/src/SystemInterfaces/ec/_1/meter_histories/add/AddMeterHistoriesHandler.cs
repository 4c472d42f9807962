/*
 * Handles a queued add-meter-history action. It parses the input and fixes its date, gets a token
 * for the company, and sends the object to the service through IEcActionHandlerClient. It then
 * rereads the created row from the company database to produce the cache upsert and the returned
 * key. A token error or a failed service call becomes a Failed outcome, while a missing
 * transaction reference throws.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.Api.Models.Token;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.DataExchange;
using Velrilin.Attachments.Spectrum.Extensions;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ec._1.meter_histories._DataAccess;
using Velrilin.Core.InterfaceSystem;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using GnetLogger;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ec._1.meter_histories.add
{
    public class AddMeterHistoriesHandler : SpectrumActionHandlerBase
    {
        private readonly IEcActionHandlerClient _actionHandlerClient;

        /// <summary>
        /// Kept identical to MeterHistoriesDataReader's list, so the reread row is keyed from the
        /// same columns as on a full read.
        /// </summary>
        private static readonly string[] PrimaryKeyColumns = {
            "Company_Code",
            "Equipment_Code",
            "Meter_Number",
            "Fiscal_Year",
            "Fiscal_Period",
            "Transaction_Date",
            "Batch_ID"
        };

        public AddMeterHistoriesHandler(ILogger logger, SpectrumSystemConfig systemConfig, IEcActionHandlerClient actionHandlerClient, IApiClientResolver apiClientResolver, ServiceConfigurationBase serviceConfig) : base(logger, systemConfig, apiClientResolver, serviceConfig)
        {
            _actionHandlerClient = actionHandlerClient;
        }

        protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var meterHistoryObject = JObject.Parse(actionInstance.InputJson);
            SanitizeFields(meterHistoryObject);

            // Company_Code selects both the token here and the database connection below, so the
            // input must carry it.
            var token = await GetAuthenticationToken(meterHistoryObject["Company_Code"].ToString(), cancellationToken);
            if (token.GetErrorResult() != null)
            {
                return QueuedActionHandlerOutcome.Failed(token.GetErrorResult());
            }

            var result = _actionHandlerClient.AddMeterReading(meterHistoryObject, token.AccessToken);

            if (!result.Succeeded)
            {
                return QueuedActionHandlerOutcome.Failed(result.Error);
            }

            // The reread below is located by this reference, so the cached object is the row as
            // stored rather than the input that was sent.
            var transactionReference = GetTransactionReference(result);

            // Matches the company config by exact CompanyCode string to open that company's
            // database.
            var companyConfig = SystemConfig.SpectrumCompanyConfigs.FirstOrDefault(s => s.CompanyCode == meterHistoryObject["Company_Code"].Value<string>());

            using (var connection = companyConfig.GetOpenConnection())
            {
                var changedDataObject = MeterHistoryDataAccess.GetMeterHistoryByTransactionReference(transactionReference, connection)
                    .ConcatenatedKeyBuilder(PrimaryKeyColumns);

                // Passes the reread row with change kind "upsert" to build the cache changes for
                // this action.
                var cacheChanges = GetCacheChanges(actionInstance, changedDataObject, "upsert");

                var key = new MeterHistoryKey(changedDataObject);
                return QueuedActionHandlerOutcome.Successful(key, cacheChanges);
            }
        }

        private void SanitizeFields(JObject input)
        {
            input.FixDateFormat("Transaction_Date");
        }

        /// <summary>
        /// Finds the entry in result.Error.Errors whose first Source is "Transaction_Reference" and
        /// returns its Text. For example, an entry with Source ["Transaction_Reference"] and Text
        /// "12345" gives "12345". If there is no Error or no such entry, it throws.
        /// </summary>
        private string GetTransactionReference(SpectrumDataExchangeResult result)
        {
            var transactionReference = result
                .Error?.Errors.FirstOrDefault(e => e.Source.FirstOrDefault() == "Transaction_Reference");
            if (transactionReference is null)
            {
                throw new Exception("Unexpected response returned from WebService.");
            }
            return transactionReference.Text;
        }
    }
}
