/*
 * Shared result building for the equipment add and change handlers. GetCacheChange re-reads one
 * equipment, custom fields included, through EquipmentDataReader and wraps it as an update cache
 * change under eq/1/data/equipment. GetResults pairs that change with a result naming the
 * Equipment key, while the change handler uses GetCacheChange with its own result.
 */
using PriviNia.Core.SystemInterface;
using System.Collections.Generic;
using System.Data.Odbc;
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Models;
using Velrilin.Attachments.Sage300.DataApi;
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Validators;
using PriviNia.Core;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.equipment_ownerships;
using Velrilin.Attachments.JsonUtilities;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.equipments
{
    public static class EquipmentUtils
    {
        public static ActionHandlerReturn GetResults(EquipmentDto sageObject, EquipmentDataReader dataReader)
        {
            return new ActionHandlerReturn
            {
                Result = new EquipmentResult
                {
                    Equipment = sageObject.Equipment
                },
                CacheChanges = GetCacheChange(sageObject, dataReader)
            };
        }

        public static Dictionary<string, object> GetCacheChange(EquipmentDto sageObject, EquipmentDataReader dataReader)
        {
            // If the re-read finds no row, the cache change carries null Data.
            var equipmentJson = dataReader.GetCachedChanges(sageObject.Equipment);

            return new Dictionary<string, object>
            {
                {
                    "eq/1/data/equipment", new List<Velrilin.SystemInterface.Sage300.CacheChange>
                    {
                        new Velrilin.SystemInterface.Sage300.CacheChange
                        {
                            // Equipment EX-1 gives equipment/EX-1, a different prefix from the
                            // natural/ keys used for equipment ownerships.
                            Key = $"equipment/{sageObject.Equipment}",
                            Operation = Velrilin.SystemInterface.Sage300.CacheChange.Operations.update.ToString(),
                            Data = equipmentJson
                        }
                    }
                }
            };
        }
    }
}
