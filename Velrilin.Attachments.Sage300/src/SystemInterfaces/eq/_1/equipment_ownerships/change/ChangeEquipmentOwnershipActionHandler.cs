/*
 * Applies a partial update to one equipment ownership row. GetObjectWithChanges reads the __key
 * object from the input JSON and loads the current row through the data reader held by the base.
 * It overlays every top-level input property onto that row and returns the merged row with the set
 * of property names it copied; a null triple stands for a missing row. After the base writes the
 * change, GetResults re-reads the row and emits the same update cache change as the add handler,
 * with a plain success result.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Core.InterfaceSystem;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Models;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Validators;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.equipments;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.equipment_ownerships.change
{
    public class ChangeEquipmentOwnershipActionHandler : ChangeHandlerBase<EquipmentOwnership, EquipmentOwnershipDataReader, EquipmentOwnershipValidator>
    {
        public ChangeEquipmentOwnershipActionHandler(Sage300SystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext, ISageConnection sageConnection, ISageData<EquipmentOwnership> sageData, EquipmentOwnershipValidator validator) : 
            base(systemConfig, logger, organizationContext, sageConnection, sageData, null, validator, "EQM_MASTER__EQUIPMENT_OWNERSHIP")
        {
        }

        protected override EquipmentOwnershipDataReader CreateDataReader(Sage300SystemConfig systemConfig, ISageData<EquipmentOwnership> sageData, ISageData<object> sageDataCustomFields)
        {
            return new EquipmentOwnershipDataReader(systemConfig, sageData);
        }

        protected override (EquipmentOwnership, HashSet<string>, bool) GetObjectWithChanges(ActionInstance actionInstance)
        {
            var fromSystemJObject = JObject.Parse(actionInstance.InputJson);

            // The input must carry a __key object; without one the indexer yields null and the
            // ToObject call throws.
            EquipmentOwnership equipmentOwnership = fromSystemJObject["__key"].ToObject<EquipmentOwnership>();

            // If no row exists for this Equipment this is null, and the base reports not found.
            JObject toCacheJObject = _dataReader.GetCachedChanges(equipmentOwnership);
            if (toCacheJObject == null)
            {
                return (null, null, false);
            }
            HashSet<string> changedFields = new HashSet<string>();
            // Every top-level property counts as changed, __key included, even when its value
            // equals the stored one; an input holding __key and one other property yields a set of
            // those two names.
            foreach (var prop in fromSystemJObject.OfType<JProperty>())
            {
                if (toCacheJObject[prop.Name] != null)
                {
                    toCacheJObject[prop.Name] = prop.Value;
                }
                else
                {
                    toCacheJObject.Add(prop);
                }

                changedFields.Add(prop.Name);
            }

            // The third element stays false because this handler tracks no custom fields.
            return (toCacheJObject.ToObject<EquipmentOwnership>(), changedFields, false);
        }

        protected override ActionHandlerReturn GetResults(EquipmentOwnership sageObject, EquipmentOwnershipDataReader dataReader)
        {
            var result = new ActionHandlerReturn
            {
                Result = new EqChangeResult
                {
                    Success = true
                }
            };

            // Data is the row after the write, or null if it can no longer be found.
            var equipmentOwnershipJson = dataReader.GetCachedChanges(sageObject);
            result.CacheChanges = new Dictionary<string, object>
            {
                {
                    "eq/1/data/equipment_ownerships", new List<Velrilin.SystemInterface.Sage300.CacheChange>
                    {
                        new Velrilin.SystemInterface.Sage300.CacheChange
                        {
                            // Same key form as the add handler, so both update one cache entry per
                            // Equipment.
                            Key = $"natural/{sageObject.Equipment}",
                            Operation = Velrilin.SystemInterface.Sage300.CacheChange.Operations.update.ToString(),
                            Data = equipmentOwnershipJson
                        }
                    }
                }
            };
            return result;
        }
    }
}
