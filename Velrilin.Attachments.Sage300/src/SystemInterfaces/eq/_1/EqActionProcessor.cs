/*
 * Registers the eight queued add and change handlers for equipment, equipment ownerships, license
 * permits and equipment rentals, each under its own data-object action path, and defines the
 * settings that switch them on. The service constructor pairs each handler type with a
 * QueuedActionHandlerConfig whose ProcessQueuedEvent comes from one flag in
 * EqActionProcessorConfig. The config constructor builds all four sections, so every flag is
 * present and starts as false. Registration happens in the constructor, after the base constructor
 * has run.
 */
using PriviNia.Core.Plugins.ServiceRunner;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.equipments.add;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.equipments.change;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.equipment_ownerships.add;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.equipment_ownerships.change;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.license_permits.add;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.license_permits.change;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.equipment_rentals.add;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.equipment_rentals.change;
using PriviNia.Core.SystemInterface;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using System.Threading;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq._1
{
    [ServiceRunner("sage300/eq/1 Action Processor", typeof(EqActionProcessorConfig), typeof(Sage300SystemConfig))]
    public class EqActionProcessor : QueuedActionHandlerApiServiceV2<EqActionProcessorConfig, Sage300SystemConfig>
    {
        /// <summary>
        /// Config is read after the base constructor has returned. Each flag test uses ?. and ==
        /// true, so a missing ApiConfig or section turns processing off instead of throwing. For
        /// example, with EquipmentOwnership null, both ownership handlers register with
        /// ProcessQueuedEvent false.
        /// </summary>
        public EqActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken)
            : base(jobContext, cancellationToken)
        {
            // Each handler is registered whatever its flag; the flag only sets ProcessQueuedEvent
            // in that handler's config. The action string is the path the handler is registered
            // under.
            var equipmentDataObjectAction = "sage300/eq/1/equipment/add";
            RegisterHandlerForDataObjectAction<AddEquipmentActionHandler>(equipmentDataObjectAction, new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.Equipment?.Enable_add == true
            });

            var changeEquipmentDataObjectAction = "sage300/eq/1/equipment/change";
            RegisterHandlerForDataObjectAction<ChangeEquipmentActionHandler>(changeEquipmentDataObjectAction, new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.Equipment?.Enable_change == true
            });

            // The ownership pair reads the EquipmentOwnership section, one flag for add and one
            // for change.
            var equipmentOwnershipDataObjectAction = "sage300/eq/1/equipment_ownerships/add";
            RegisterHandlerForDataObjectAction<AddEquipmentOwnershipActionHandler>(equipmentOwnershipDataObjectAction, new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.EquipmentOwnership?.Enable_add == true
            });

            var changeEquipmentOwnershipDataObjectAction = "sage300/eq/1/equipment_ownerships/change";
            RegisterHandlerForDataObjectAction<ChangeEquipmentOwnershipActionHandler>(changeEquipmentOwnershipDataObjectAction, new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.EquipmentOwnership?.Enable_change == true
            });

            var licensePermitDataObjectAction = "sage300/eq/1/license_permits/add";
            RegisterHandlerForDataObjectAction<AddLicensePermitActionHandler>(licensePermitDataObjectAction, new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.LicensePermit?.Enable_add == true
            });

            var changeLicensePermitDataObjectAction = "sage300/eq/1/license_permits/change";
            RegisterHandlerForDataObjectAction<ChangeLicensePermitActionHandler>(changeLicensePermitDataObjectAction, new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.LicensePermit?.Enable_change == true
            });

            // The rental pair reads the EquipmentRental section in the same way.
            var equipmentRentalDataObjectAction = "sage300/eq/1/equipment_rentals/add";
            RegisterHandlerForDataObjectAction<AddEquipmentRentalActionHandler>(equipmentRentalDataObjectAction, new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.EquipmentRental?.Enable_add == true
            });

            var changeEquipmentRentalDataObjectAction = "sage300/eq/1/equipment_rentals/change";
            RegisterHandlerForDataObjectAction<ChangeEquipmentRentalActionHandler>(changeEquipmentRentalDataObjectAction, new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.EquipmentRental?.Enable_change == true
            });
        }
    }

    /// <summary>
    /// Holds the processor's settings: one ApiConfig tree with an add flag and a change flag for
    /// each of the four data objects.
    /// </summary>
    public class EqActionProcessorConfig : QueuedActionHandlerServiceConfigV2
    {
        [Title("sage300/eq/1")]
        public Api ApiConfig { get; set; }

        /// <summary>
        /// Creating every section up front means a freshly built config has all eight flags present
        /// and false. With it, the processor registers every handler with processing off until a
        /// flag is set.
        /// </summary>
        public EqActionProcessorConfig()
        {
            ApiConfig = new Api
            {
                Equipment = new Equipment(),
                EquipmentOwnership = new EquipmentOwnership(),
                LicensePermit = new LicensePermit(),
                EquipmentRental = new EquipmentRental()
            };
        }

        #region Config
        /// <summary>
        /// Groups the four per-object sections. This Api is nested in EqActionProcessorConfig and
        /// is separate from the top-level Api used by the cache writer config.
        /// </summary>
        public class Api
        {
            [Title("Equipments")]
            public Equipment Equipment { get; set; }

            [Title("Equipment Ownerships")]
            public EquipmentOwnership EquipmentOwnership { get; set; }

            [Title("License Permits")]
            public LicensePermit LicensePermit { get; set; }

            [Title("Equipment Rentals")]
            public EquipmentRental EquipmentRental { get; set; }
        }

        /// <summary>
        /// Enable_add drives the handler registered at "sage300/eq/1/equipment/add" and
        /// Enable_change the one at "sage300/eq/1/equipment/change".
        /// </summary>
        public class Equipment
        {
            [Description("sage300/eq/1/equipments/add")]
            public bool Enable_add { get; set; }

            [Description("sage300/eq/1/equipments/change")]
            public bool Enable_change { get; set; }
        }

        /// <summary>
        /// Enable_add and Enable_change drive the two ownership handlers.
        /// </summary>
        public class EquipmentOwnership
        {
            [Description("sage300/eq/1/equipment_ownerships/add")]
            public bool Enable_add { get; set; }

            [Description("sage300/eq/1/equipment_ownerships/change")]
            public bool Enable_change { get; set; }
        }

        /// <summary>
        /// Enable_add and Enable_change drive the two license permit handlers.
        /// </summary>
        public class LicensePermit
        {
            [Description("sage300/eq/1/license_permits/add")]
            public bool Enable_add { get; set; }

            [Description("sage300/eq/1/license_permits/change")]
            public bool Enable_change { get; set; }
        }

        /// <summary>
        /// Enable_add and Enable_change drive the two rental handlers.
        /// </summary>
        public class EquipmentRental
        {
            [Description("sage300/eq/1/equipment_rentals/add")]
            public bool Enable_add { get; set; }

            [Description("sage300/eq/1/equipment_rentals/change")]
            public bool Enable_change { get; set; }
        }
        #endregion
    }
}
