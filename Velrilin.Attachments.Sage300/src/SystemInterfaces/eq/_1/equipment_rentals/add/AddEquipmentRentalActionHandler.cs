/*
 * Adds an equipment rental through the shared add base, naming the EQM_MASTER__EQUIPMENT_RENTAL
 * table and passing null for the custom-fields data source. It supplies the data reader and
 * delegates the result and cache change to EquipmentRentalUtils.
 */
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Models;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Validators;
using GnetLogger;
using PriviNia.Core;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.equipment_rentals.@add
{
    public class AddEquipmentRentalActionHandler
        : AddHandlerBase<EquipmentRental, EquipmentRentalDataReader, EquipmentRentalValidator>
    {
        public AddEquipmentRentalActionHandler(Sage300SystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext,
            ISageConnection sageConnection,
            ISageData<EquipmentRental> sageData,
            EquipmentRentalValidator equipmentValidator)
            : base(systemConfig, logger, organizationContext, sageConnection, sageData, null, equipmentValidator, "EQM_MASTER__EQUIPMENT_RENTAL")
        { }

        /// <summary>
        /// The custom-fields argument is ignored because EquipmentRentalDataReader takes only the
        /// config and the rental data source.
        /// </summary>
        protected override EquipmentRentalDataReader CreateDataReader(Sage300SystemConfig systemConfig,
            ISageData<EquipmentRental> sageData,
            ISageData<object> sageDataCustomFields)
            => new EquipmentRentalDataReader(systemConfig, sageData);

        /// <summary>
        /// Returns the row's Equipment key plus a cache upsert built from a fresh read of the
        /// table.
        /// </summary>
        protected override ActionHandlerReturn GetResults(EquipmentRental sageObject, EquipmentRentalDataReader dataReader)
            => EquipmentRentalUtils.GetResults(sageObject, dataReader);
    }
}
