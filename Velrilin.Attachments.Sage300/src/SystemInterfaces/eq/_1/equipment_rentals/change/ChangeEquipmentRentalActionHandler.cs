/*
 * Changes an existing equipment rental through the shared change base. GetObjectWithChanges takes
 * Equipment from the input's __key object, loads the current row through the data reader, merges
 * the input into it and returns the changed names. An empty key or a missing row yields a null
 * object, and EntityNotFoundResponse supplies the failure for that case. GetResults reports
 * success and refreshes the cache entry from a fresh read.
 */
using System.Collections.Generic;
using System.Data.Odbc;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Models;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Validators;
using Velrilin.Core.InterfaceSystem;
using Velrilin.SystemInterface.Sage300;
using AutoMapper;
using Dapper;
using FluentValidation;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.equipment_rentals.change
{
    public class ChangeEquipmentRentalActionHandler
        : ChangeHandlerBase<EquipmentRental, EquipmentRentalDataReader, EquipmentRentalValidator>
    {
        public ChangeEquipmentRentalActionHandler(Sage300SystemConfig systemConfig, 
            ILogger logger, 
            IOrganizationContext organizationContext, 
            ISageConnection sageConnection, 
            ISageData<EquipmentRental> sageData,
            EquipmentRentalValidator equipmentValidator)
            : base(systemConfig, logger, organizationContext, sageConnection, sageData, null, equipmentValidator, "EQM_MASTER__EQUIPMENT_RENTAL")
        {
        }

        /// <summary>
        /// The custom-fields source is ignored; this handler passes null for it to the base.
        /// </summary>
        protected override EquipmentRentalDataReader CreateDataReader(Sage300SystemConfig systemConfig, ISageData<EquipmentRental> sageData, ISageData<object> sageDataCustomFields)
            => new EquipmentRentalDataReader(systemConfig, sageData);

        /// <summary>
        /// Returns a failed outcome with code Not Found and a single error sourced to Equipment
        /// Rentals.
        /// </summary>
        protected override QueuedActionHandlerOutcome EntityNotFoundResponse()
            => QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1()
            {
                Code = "Not Found",
                Errors = new List<ActionError> { new ActionError() { Source = { "Equipment Rentals" }, Text = $"The specified Equipment Rental does not exist." } }
            });

        /// <summary>
        /// Unlike the add handler, the result carries only Success = true; the cache change is the
        /// same upsert keyed by Equipment.
        /// </summary>
        protected override ActionHandlerReturn GetResults(EquipmentRental sageObject, EquipmentRentalDataReader dataReader)
        {
            return new ActionHandlerReturn
            {
                Result = new EqChangeResult
                {
                    Success = true
                },
                CacheChanges = EquipmentRentalUtils.GetCacheChange(sageObject, dataReader)
            };
        }

        /// <summary>
        /// A missing "__key" object throws here. A missing or empty Equipment inside it is treated
        /// as not found.
        /// </summary>
        protected override (EquipmentRental, HashSet<string>, bool) GetObjectWithChanges(ActionInstance actionInstance)
        {
            var inputData = JObject.Parse(actionInstance.InputJson);

            // A null Equipment token becomes an empty string, so one IsNullOrEmpty check covers
            // both cases.
            var key = inputData["__key"]["Equipment"]?.ToString() ?? "";

            if (string.IsNullOrEmpty(key))
            {
                return (null, null, false);
            }

            var cacheData = _dataReader.GetCachedChanges(key);

            if (cacheData == null)
            {
                return (null, null, false);
            }

            // Merge runs before the conversion below, and the returned object is converted from
            // cacheData as it stands after that call.
            var changes = Merge(inputData, cacheData);

            // The third value is always false here, since this handler works with no custom-fields
            // source.
            return (cacheData.ToObject<EquipmentRental>(), changes, false);
        }
    }
}
