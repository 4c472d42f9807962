/*
 * Applies a partial update to one equipment and its custom-field row. GetObjectWithChanges reads
 * Equipment from the input's __key and loads the current joined record through
 * EquipmentDataReader. It merges the input over that record and reports the changed names plus
 * whether any custom field changed; a null triple stands for a missing record, answered by
 * EntityNotFoundResponse. ChangeCustomFields inserts or updates the custom-field row on the
 * write's connection. GetResults returns success with a cache change from EquipmentUtils.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using Dapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Models;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Validators;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.equipments.change
{
    public class ChangeEquipmentActionHandler : ChangeHandlerBase<EquipmentDto, EquipmentDataReader, EquipmentValidator>
    {
        public ChangeEquipmentActionHandler(Sage300SystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext, ISageConnection sageConnection, ISageData<EquipmentDto> sageData, ISageData<object> sageDataCustomFields, EquipmentValidator equipmentValidator) : 
            base(systemConfig, logger, organizationContext, sageConnection, sageData, sageDataCustomFields, equipmentValidator, "EQM_MASTER__EQUIPMENT")
        {
        }

        protected override QueuedActionHandlerOutcome EntityNotFoundResponse()
        {
            // Failure outcome coded Not Found that points at the Equipment field.
            return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
            {
                Code = "Not Found",
                Errors = new List<ActionError>
                {
                    new ActionError
                    {
                        // This is a collection initializer: Equipment is added to the Source
                        // collection that ActionError already holds, rather than assigning a new
                        // one.
                        Source = { "Equipment" },
                        Text = "The specified Equipment does not exist."
                    }
                }
            });
        }

        protected override void ChangeCustomFields(EquipmentDto sageObject, ISageData<EquipmentDto> sageData, OdbcConnection connection)
        {
            sageObject.CustomFields.Add("Equipment", sageObject.Equipment);
            var request = new SageDataReadParameters
            {
                TableName = "EQM_MASTER__EQUIPMENT_CUSTOM_FIELDS",
                WhereClause = $"Equipment = '{sageObject.Equipment?.Replace("'", "''")}'"
            };
            // Updates when a custom-field row exists for this Equipment and inserts one otherwise,
            // so equipment without custom fields yet gets a row.
            if (sageData.CheckIfExists(request, connection))
            {
                sageData.UpdateCustomFields("EQM_MASTER__EQUIPMENT_CUSTOM_FIELDS", sageObject.CustomFields, connection);
            }
            else
            {
                sageData.InsertCustomFields("EQM_MASTER__EQUIPMENT_CUSTOM_FIELDS", sageObject.CustomFields, connection);
            }
        }
        protected override ActionHandlerReturn GetResults(EquipmentDto sageObject, EquipmentDataReader dataReader)
        {
            return new ActionHandlerReturn
            {
                Result = new EqChangeResult
                {
                    Success = true
                },
                CacheChanges = EquipmentUtils.GetCacheChange(sageObject, dataReader)
            };
        }

        protected override (EquipmentDto, HashSet<string>, bool) GetObjectWithChanges(ActionInstance actionInstance)
        {
            var rootJObject = JObject.Parse(actionInstance.InputJson);

            // __key must be present; a missing Equipment inside it becomes an empty string, which
            // reads as not found unless a row has an empty key.
            string equipment = rootJObject["__key"]["Equipment"]?.ToString() ?? "";

            var toCacheJson = _dataReader.GetCachedChanges(equipment);
            if (toCacheJson == null)
            {
                return (null, null, false);
            }
            // The set Merge returns is what the handler reports as changed fields.
            var changedFields = this.Merge(rootJObject, toCacheJson);

            // A missing or non-object __custom_fields on either side gives null here, which skips
            // the custom-field merge and leaves the flag false.
            var customFieldsFromSystem = rootJObject["__custom_fields"] as JObject;
            var customFieldsToCache = toCacheJson["__custom_fields"] as JObject;

            bool customFieldsChanged = false;
            if (customFieldsFromSystem != null && customFieldsToCache != null)
            {
                customFieldsChanged = this.Merge(customFieldsFromSystem, customFieldsToCache).Count > 0;
            }

            return (toCacheJson.ToObject<EquipmentDto>(), changedFields, customFieldsChanged);
        }
    }
}
