/*
 * Runs a queued request to add an inventory item. It parses the action's JSON input, gets an
 * access token for the input's company, sends the item through the IC action client, then rereads
 * the stored item row so the outcome can carry cache changes. The method returns a failed outcome
 * at the first step that fails, and any exception becomes a failed outcome instead of being
 * thrown. A successful result identifies the item by its company and item codes.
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
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ic._1.inventory_items.add
{
    public class IcInventoryItemsAddHandler : SpectrumActionHandlerBase
    {
        private readonly IIcActionHandlerClient _actionHandlerClient;
        /// <summary>
        /// Built in the constructor from the handler's own config and logger, and used only to
        /// reread the item after it has been added.
        /// </summary>
        private readonly InventoryItemsDataReader _dataReader;

        public IcInventoryItemsAddHandler(ILogger logger,
            SpectrumSystemConfig spectrumSystemConfig,
            IApiClientResolver apiClientResolver,
            ServiceConfigurationBase serviceConfig,
            IIcActionHandlerClient icActionHandlerClient) : base(logger,
            spectrumSystemConfig,
            apiClientResolver,
            serviceConfig)
        {
            _actionHandlerClient = icActionHandlerClient;
            _dataReader = new InventoryItemsDataReader(spectrumSystemConfig, logger);
        }

        protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(ActionInstance actionInstance,
            CancellationToken cancellationToken)
        {
            try
            {
                var inventoryItemAddRequisition = JObject.Parse(actionInstance.InputJson);
                // A missing Company_Code throws here, and the catch below turns it into an
                // Unexpected Error outcome.
                var authenticationToken = await GetAuthenticationToken(inventoryItemAddRequisition["Company_Code"].ToString(), cancellationToken);
                if (authenticationToken.GetErrorResult() != null)
                {
                    return QueuedActionHandlerOutcome.Failed(authenticationToken.GetErrorResult());
                }

                SpectrumDataExchangeResult spectrumResult = _actionHandlerClient.AddInventoryItem(inventoryItemAddRequisition, authenticationToken.AccessToken);
                if (!spectrumResult.Succeeded)
                {
                    // Passes on the client's error code and, for each error, its Text, Source and
                    // Details. This is the same shape the catch below builds.
                    return QueuedActionHandlerOutcome.Failed(
                        new
                        {
                            spectrumResult.Error.Code,
                            Errors = spectrumResult.Error.Errors.Select(e => new
                            {
                                e.Text,
                                e.Source,
                                e.Details
                            })
                        }
                    );
                }

                // Read only after the add succeeds, so the cache upsert reflects the row as
                // stored. It is null when no row with those codes is found.
                var currentRecord = GetCurrentRecord(inventoryItemAddRequisition);

                return QueuedActionHandlerOutcome.Successful(
                    new
                    {
                        Company_Code = inventoryItemAddRequisition.Value<string>("Company_Code"),
                        Item_Code = inventoryItemAddRequisition.Value<string>("Item_Code")
                    },
                    GetCacheChanges(actionInstance, currentRecord, "upsert")
                );
            }
            catch (System.Exception innerEx)
            {
                // The exception message becomes a single error with an empty Source and an empty
                // Details array.
                return QueuedActionHandlerOutcome.Failed(new { Code = "Unexpected Error", Errors = new object[] { new { Text = innerEx.Message, Source = "", Details = new string[0] } } });
            }
        }

        private JToken GetCurrentRecord(JObject input)
        {
            var companyCode = input.Value<string>("Company_Code");
            var itemCode = input.Value<string>("Item_Code");
            return _dataReader.GetSpectrumObjectsFiltered(companyCode, itemCode);
        }
    }
}
