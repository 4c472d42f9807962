/*
 * Builds the outcome of adding an equipment ownership row through the shared add base, which is
 * given the EQM_MASTER__EQUIPMENT_OWNERSHIP table and the validator. After the insert, GetResults
 * re-reads the stored row through EquipmentOwnershipDataReader. It returns the Equipment key as
 * the result, plus one update cache change for the eq/1/data/equipment_ownerships collection that
 * carries that row.
 */
using PriviNia.Core;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Core.InterfaceSystem;
using System.Collections.Generic;
using GnetLogger;
using Newtonsoft.Json;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Models;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Validators;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.equipments;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.equipment_ownerships.add
{
    public class AddEquipmentOwnershipActionHandler : AddHandlerBase<EquipmentOwnership, EquipmentOwnershipDataReader, EquipmentOwnershipValidator>
    {
        /// <summary>
        /// Passes null in the custom-field data slot; the ownership reader built in
        /// CreateDataReader takes no custom-field source.
        /// </summary>
        public AddEquipmentOwnershipActionHandler(Sage300SystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext, ISageConnection sageConnection, ISageData<EquipmentOwnership> sageData, EquipmentOwnershipValidator validator) : 
            base(systemConfig, logger, organizationContext, sageConnection, sageData, null, validator, "EQM_MASTER__EQUIPMENT_OWNERSHIP")
        {
        }

        protected override ActionHandlerReturn GetResults(EquipmentOwnership sageObject, EquipmentOwnershipDataReader dataReader)
        {
            var result = new ActionHandlerReturn
            {
                Result = new AddEquipmentOwnershipResult
                {
                    Equipment = sageObject.Equipment
                }
            };
            // Reads back the row as the table now holds it; if no row matches, Data below is null.
            var equipmentOwnershipJson = dataReader.GetCachedChanges(sageObject);
            result.CacheChanges = new Dictionary<string, object>
            {
                {
                    "eq/1/data/equipment_ownerships", new List<Velrilin.SystemInterface.Sage300.CacheChange>
                    {
                        new Velrilin.SystemInterface.Sage300.CacheChange
                        {
                            // Equipment EX-1 gives the key natural/EX-1; the value goes in
                            // unescaped.
                            Key = $"natural/{sageObject.Equipment}",
                            Operation = Velrilin.SystemInterface.Sage300.CacheChange.Operations.update.ToString(),
                            Data = equipmentOwnershipJson
                        }
                    }
                }
            };
            return result;
        }

        /// <summary>
        /// sageDataCustomFields is ignored, matching the null passed to the base.
        /// </summary>
        protected override EquipmentOwnershipDataReader CreateDataReader(Sage300SystemConfig systemConfig, ISageData<EquipmentOwnership> sageData, ISageData<object> sageDataCustomFields)
        {
            return new EquipmentOwnershipDataReader(systemConfig, sageData);
        }
    }

    /// <summary>
    /// Result payload that names only the key of the added row.
    /// </summary>
    public class AddEquipmentOwnershipResult
    {
        public string Equipment { get; set; }
    }
}
