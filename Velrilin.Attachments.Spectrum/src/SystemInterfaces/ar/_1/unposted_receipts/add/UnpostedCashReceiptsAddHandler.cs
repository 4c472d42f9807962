/*
 * Handles a queued add-receipts action. It parses the input JSON, gets an access token for its
 * Company_Code and sends the whole object through IArActionHandlerClient.AddReceipts. When the add
 * succeeds, the receipt is read back through UnpostedCashReceiptsDataReader by its four key fields
 * and returned with those keys as an upsert cache change. A token error or a failed add returns a
 * failed outcome instead.
 */
using System;
using System.Data.SqlClient;
using System.Dynamic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.DataExchange;
using Newtonsoft.Json;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.unit_of_measures;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.unposted_receipts.add
{    
    public class UnpostedCashReceiptsAddHandler : SpectrumActionHandlerBase
    {
        protected readonly IArActionHandlerClient _actionHandlerClient;
        
        protected readonly UnpostedCashReceiptsDataReader _dataReader;
        

        public UnpostedCashReceiptsAddHandler(
            ILogger logger,
            SpectrumSystemConfig spectrumSystemConfig, 
            IArActionHandlerClient actionHandlerClient,
            IApiClientResolver apiClientResolver,
            ServiceConfigurationBase serviceConfig) : 
            base(logger, spectrumSystemConfig, apiClientResolver, serviceConfig)
        {
            this._actionHandlerClient = actionHandlerClient;
            this._dataReader = new UnpostedCashReceiptsDataReader(spectrumSystemConfig, logger);
        }
        
        protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var receiptsJObject = JObject.Parse(actionInstance.InputJson);

            var companyCode = receiptsJObject["Company_Code"]?.ToString();
            
            // A token error stops the action before anything is sent.
            var token = await this.GetAuthenticationToken(companyCode, cancellationToken);
            var errorResult = token.GetErrorResult();
            if(errorResult != null)
            {
                return QueuedActionHandlerOutcome.Failed(errorResult);
            }
            
            var outcomeResult = _actionHandlerClient.AddReceipts(receiptsJObject, token.AccessToken);

            if (outcomeResult.Succeeded)
            {
                // The keys come from the input JSON. A missing Customer_Code gives null, and
                // GetSingleReceipt then matches on company, transaction and reference alone.
                var unpostedCashReceiptsAdded = _dataReader.GetSingleReceipt(receiptsJObject.Value<string>("Company_Code"),
                    receiptsJObject.Value<string>("Customer_Code"),
                    receiptsJObject.Value<string>("Transaction_Code"),
                    receiptsJObject.Value<string>("Reference_Number"));
            
                var cacheChanges = GetCacheChanges(actionInstance, unpostedCashReceiptsAdded, "upsert");
                
                // The returned keys are taken from the receipt as read back from the database, not
                // from the input.
                return QueuedActionHandlerOutcome.Successful(
                    new
                    {
                        Company_Code = unpostedCashReceiptsAdded["Company_Code"],
                        Customer_Code = unpostedCashReceiptsAdded["Customer_Code"],
                        Transaction_Code = unpostedCashReceiptsAdded["Transaction_Code"],
                        Reference_Number = unpostedCashReceiptsAdded["Reference_Number"]
                    },
                    cacheChanges);
            }
            // The error from the add call is passed on unchanged.
            return QueuedActionHandlerOutcome.Failed(outcomeResult.Error);
        }
    }
}
