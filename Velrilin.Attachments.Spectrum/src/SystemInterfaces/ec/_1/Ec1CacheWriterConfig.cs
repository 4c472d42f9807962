/*
 * Defines the settings tree for the ec/1 cache writer: a root object holding one sub-section per
 * data object, each with a single Enable switch. The cache writer reads each switch to decide
 * whether the matching data object is uploaded. The Title and Description attributes label the
 * sections, and each description names the source tables and the pointer they feed.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ec._1
{
    public class EcCacheWriterConfig : ConfigBase
    {
        /// <summary>
        /// Creates every sub-section up front so a freshly built config has no null links in the
        /// ApiConfig chain. Because Enable is a bool, each object starts disabled until it is set
        /// to true.
        /// </summary>
        public EcCacheWriterConfig()
        {
            ApiConfig = new Api
            {
                EquipmentConfig = new EquipmentConfig(),
                CostCategoriesConfig = new CostCategoriesConfig(),
                EquipmentStatusConfig = new EquipmentStatusConfig(),
                EquipmentTypeConfig = new EquipmentTypeConfig(),
                EquipmentYardsConfig = new EquipmentYardsConfig(),
                MeterReadingsConfig = new MeterReadingsConfig(),
                MeterHistoriesConfig = new MeterHistoriesConfig()
            };
        }

        [Title("spectrum/ec/1")]
        public Api ApiConfig { get; set; }
    }

    /// <summary>
    /// Groups the seven per-object sections. The property names form the paths the cache writer
    /// follows, for example ApiConfig.MeterReadingsConfig.Enable.
    /// </summary>
    public class Api
    {
        [Title("Cost Categories")]
        public CostCategoriesConfig CostCategoriesConfig { get; set; }

        [Title("Equipment")]
        public EquipmentConfig EquipmentConfig { get; set; }

        [Title("Equipment Status")]
        public EquipmentStatusConfig EquipmentStatusConfig { get; set; }

        [Title("Equipment Yards")]
        public EquipmentYardsConfig EquipmentYardsConfig { get; set; }

        [Title("Equipment Type")]
        public EquipmentTypeConfig EquipmentTypeConfig { get; set; }

        [Title("Meter Readings")]
        public MeterReadingsConfig MeterReadingsConfig { get; set; }

        [Title("Meter Histories")]
        public MeterHistoriesConfig MeterHistoriesConfig { get; set; }
    }

    public class CostCategoriesConfig
    {
        [Description("EC_COST_CATEGORY_MC -> spectrum/ec/1/cost_categories")]
        public bool Enable { get; set; }
    }

    public class EquipmentConfig
    {
        [Description("EC_EQUIPMENT_MASTER_MC, EC_EQP_USER_DEF_FLDS_MC, PA_USER_FIELDS_SETUP_U_MC -> spectrum/ec/1/equipment")]
        public bool Enable { get; set; }
    }

    public class EquipmentStatusConfig
    {
        [Description("EC_EQUIPMENT_STATUS_MC -> spectrum/ec/1/equipment_status")]
        public bool Enable { get; set; }
    }

    public class EquipmentYardsConfig
    {
        [Description("EC_YARD_MAINTENANCE_MC -> spectrum/ec/1/equipment_yards")]
        public bool Enable { get; set; }
    }

    /// <summary>
    /// This switch governs the pointer that the cache writer registers as
    /// spectrum/ec/1/equipment_types.
    /// </summary>
    public class EquipmentTypeConfig
    {
        [Description("EC_EQUIPMENT_TYPE_MC -> spectrum/ec/1/equipment_type")]
        public bool Enable { get; set; }
    }

    public class MeterReadingsConfig
    {
        [Description("EC_METER_READING_MC -> spectrum/ec/1/meter_readings")]
        public bool Enable { get; set; }
    }

    public class MeterHistoriesConfig
    {
        [Description("EC_METER_HISTORY_MC -> spectrum/ec/1/meter_histories")]
        public bool Enable { get; set; }
    }
}
