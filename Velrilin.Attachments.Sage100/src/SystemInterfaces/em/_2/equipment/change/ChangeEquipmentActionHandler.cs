/*
 * Applies a partial update to one equipment row and returns the row as read back from the
 * database. The input JSON is passed as a JObject to EquipmentDataAccess.UpdateById, so only the
 * properties present are written and equip_id picks the row. The row is then read back with
 * QueryById to build the cache changes. Any exception, including an unknown property name or an
 * update with nothing to set, becomes a failed outcome.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.Extensions;
using Velrilin.Attachments.Sage100.VelrilinPlatform;
using Velrilin.Attachments.Sage100.SystemInterfaces.em._2.DataAccess;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.em._2.equipment.change
{
    public class ChangeEquipmentActionHandler : ActionHandlerBase
    {
        private readonly Sage100SystemConfig _systemConfig;

        public ChangeEquipmentActionHandler(ILogger logger, IOrganizationContext organizationContext, Sage100SystemConfig systemConfig)
            : base(logger, organizationContext, systemConfig)
        {
            _systemConfig = systemConfig;
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                var equipment = JObject.Parse(actionInstance.InputJson);

                var equipId = equipment.Value<int>("equip_id");

                using (var connection = _systemConfig.GetOpenConnection())
                {
                    EquipmentDataAccess.UpdateById(equipment, connection);
                    // Reading the row back after the update makes the cache changes reflect the
                    // stored values, including columns the input did not touch.
                    var updatedEquipment = EquipmentDataAccess.QueryById(equipId, connection);

                    var respData = new { success = true };
                    var cacheChanges = GetCacheChanges(actionInstance, updatedEquipment);

                    return QueuedActionHandlerOutcome.Successful(respData, cacheChanges);
                }
            }
            catch (Exception ex)
            {
                return QueuedActionHandlerOutcome.Failed(ActionFailure.GetErrorObject(ex));
            }
        }
    }
}
