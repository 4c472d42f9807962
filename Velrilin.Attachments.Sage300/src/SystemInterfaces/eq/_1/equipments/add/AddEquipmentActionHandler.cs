/*
 * Adds an equipment row to EQM_MASTER__EQUIPMENT through the shared add base. It writes the row's
 * custom fields to EQM_MASTER__EQUIPMENT_CUSTOM_FIELDS on the same ODBC connection, then returns
 * the key plus a cache change built by EquipmentUtils.
 */
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.DataApi;
using System.Data.Odbc;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Models;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Validators;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.equipments.add
{
    public class AddEquipmentActionHandler : AddHandlerBase<EquipmentDto, EquipmentDataReader, EquipmentValidator>
    {
        public AddEquipmentActionHandler(Sage300SystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext, ISageConnection sageConnection, ISageData<EquipmentDto> sageData, ISageData<object> sageDataCustomFields, EquipmentValidator equipmentValidator) : 
            base(systemConfig, logger, organizationContext, sageConnection, sageData, sageDataCustomFields, equipmentValidator, "EQM_MASTER__EQUIPMENT")
        {
        }

        protected override void InsertCustomFields(EquipmentDto sageObject, ISageData<EquipmentDto> sageData, OdbcConnection connection)
        {
            // The Equipment key is added to the custom-field values so the inserted row links back
            // to its master row; CustomFields must not be null here.
            sageObject.CustomFields.Add("Equipment", sageObject.Equipment);
            sageData.InsertCustomFields("EQM_MASTER__EQUIPMENT_CUSTOM_FIELDS", sageObject.CustomFields, connection);
        }

        protected override ActionHandlerReturn GetResults(EquipmentDto sageObject, EquipmentDataReader dataReader)
        {
            return EquipmentUtils.GetResults(sageObject, dataReader);
        }
    }
}
