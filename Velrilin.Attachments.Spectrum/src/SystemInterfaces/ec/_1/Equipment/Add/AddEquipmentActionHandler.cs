/*
 * Handles a queued add-equipment action. It parses the action's input JSON, gets an access token
 * for its Company_Code, and sends the equipment through the EC action-handler client. On success
 * it reads the stored row back from the database to build the outcome and the cache changes. A
 * token error or a failed add each end in a Failed outcome carrying that error.
 */
using System.Threading;
using System.Threading.Tasks;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Spectrum.ConfigModels;
using GnetLogger;
using PriviNia.Core.ApiSystemModels;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.Api.Models.Token;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ec._1.Equipment.Add
{
    public class AddEquipmentActionHandler : SpectrumActionHandlerBase
    {
        protected readonly IEcActionHandlerClient _actionHandlerClient;
        /// <summary>
        /// Built in the constructor from the same system config and logger, so the read-back uses
        /// the same company connection settings the handler was given.
        /// </summary>
        protected readonly EquipmentDataReader _dataReader;

        public AddEquipmentActionHandler(ILogger logger, SpectrumSystemConfig spectrumSystemConfig, IEcActionHandlerClient actionHandlerClient, IApiClientResolver apiClientResolver, ServiceConfigurationBase serviceConfig) 
            : base(logger, spectrumSystemConfig, apiClientResolver, serviceConfig)
        {
            _actionHandlerClient = actionHandlerClient;
            _dataReader = new EquipmentDataReader(spectrumSystemConfig, logger);
        }

        protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(Velrilin.Core.InterfaceSystem.ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var equipmentJObject = JObject.Parse(actionInstance.InputJson);

            // The input must carry Company_Code. A missing key makes the indexer return null, and
            // ToString then throws before any call is made.
            TokenApiResponseModel tokenResponse = await GetAuthenticationToken(equipmentJObject["Company_Code"].ToString(), cancellationToken);
            if (tokenResponse.GetErrorResult() != null)
            {
                return QueuedActionHandlerOutcome.Failed(tokenResponse.GetErrorResult());
            }

            // Called synchronously inside the async method. The raw input JObject is passed as is,
            // together with the access token.
            var operationResult = _actionHandlerClient.AddEquipment(equipmentJObject, tokenResponse.AccessToken);
            
            if (operationResult.Succeeded)
            {
                // Reads by the Company_Code and Equipment_Code taken from the input, not from the
                // client's result. The outcome therefore reflects the row as the database holds it
                // after the add.
                var equipment = _dataReader.GetSingleEquipment(equipmentJObject["Company_Code"].ToString(),
                    equipmentJObject["Equipment_Code"].ToString());
                var cdcChanges = GetCacheChanges(actionInstance, equipment, "upsert");
                // The successful outcome returns only the two key fields read back from the
                // database. The full row goes into the cache changes, marked "upsert".
                return QueuedActionHandlerOutcome.Successful(new {Company_Code = equipment["Company_Code"], Equipment_Code = equipment["Equipment_Code"]}, cdcChanges);
            }

            return QueuedActionHandlerOutcome.Failed(operationResult.Error);
        }
    }
}
