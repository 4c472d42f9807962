/*
 * Adds an equipment record by sending an MBXML add request and then reading the stored row back
 * from the database. The input JSON becomes an Equipment model; when it carries no EquipId, the
 * next recnum for eqpmnt is fetched first so the request names one. An MBXML error status is
 * logged with both XML bodies and returned as a failed outcome. On success, the new row's idnum
 * and equip_id are returned with the cache changes built from that row.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.DataAccess;
using Velrilin.Attachments.Sage100.Extensions;
using Velrilin.Attachments.Sage100.Mbxml;
using Velrilin.Attachments.Sage100.Mbxml.Requests;
using Velrilin.Attachments.Sage100.Mbxml.Responses;
using Velrilin.Attachments.Sage100.SystemInterfaces.em._2.DataAccess;
using Velrilin.Core.InterfaceSystem;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.em._2.equipment.add
{
    public class AddEquipmentActionHandler : ActionHandlerBase
    {
        private readonly Sage100SystemConfig _systemConfig;
        private readonly IMbxmlClient _mbxmlApiClient;
        private readonly ILogger _logger;

        public AddEquipmentActionHandler(ILogger logger, IOrganizationContext organizationContext, Sage100SystemConfig systemConfig, IMbxmlClient mbxmlApiClient)
            : base(logger, organizationContext, systemConfig)
        {
            _systemConfig = systemConfig;
            _mbxmlApiClient = mbxmlApiClient;
            _logger = logger;
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var equipmentInput = JsonConvert.DeserializeObject<Velrilin.Attachments.Sage100.em._2.Models.Equipment>(actionInstance.InputJson);

            // One connection serves both the recnum lookup and the read-back after the request,
            // and it stays open across the MBXML call.
            using (var connection = _systemConfig.GetOpenConnection())
            {
                if (!equipmentInput.EquipId.HasValue)
                {
                    equipmentInput.EquipId = MutexDataAccess.QueryNextRecNum("eqpmnt", connection);
                }

                var request = EquipmentAddRq.GetPartialRequest(equipmentInput);

                var (mbxmlRequestXml, mbxmlResponseXml) = _mbxmlApiClient.SubmitRequest(request);

                var responseStatus = new MbxmlStatus(mbxmlResponseXml);
                if (responseStatus.IsError())
                {
                    _logger.ErrorResponse(mbxmlRequestXml, mbxmlResponseXml);
                    // This failure outcome always uses the code "Unexpected Error", with the MBXML
                    // status message as its only entry.
                    return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
                    {
                        Code = "Unexpected Error",
                        Errors = new System.Collections.Generic.List<ActionError> { new ActionError { Text = responseStatus.StatusMessage } }
                    });
                }

                // The read-back uses the id parsed from the response, not the EquipId that was
                // sent. QueryById throws if that recnum matches no row or matches several.
                var responseId = EquipmentAddRs.GetData(mbxmlResponseXml);
                var newEquipmentObject = EquipmentDataAccess.QueryById(responseId, connection);

                var cacheChanges = GetCacheChanges(actionInstance, newEquipmentObject);

                return QueuedActionHandlerOutcome.Successful(new
                {
                    idnum = newEquipmentObject["idnum"],
                    equip_id = newEquipmentObject["equip_id"],
                }, cacheChanges);
            }
        }
    }
}
