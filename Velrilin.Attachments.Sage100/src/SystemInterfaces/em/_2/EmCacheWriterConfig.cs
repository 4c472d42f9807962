/*
 * Settings schema for the equipment cache writer, with one Enable switch for the equipment data
 * set and one for equipment types. Each Description names the source table and the endpoint it
 * feeds.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.ConfigModels;


namespace Velrilin.Attachments.Sage100.SystemInterfaces.em._2
{
    public class EmCacheWriterConfig : ConfigBase
    {
        /// <summary>
        /// Both sections are created up front, so a new config has non-null sections whose Enable
        /// flags start as false.
        /// </summary>
        public EmCacheWriterConfig()
        {
            ApiConfig = new Api
            {
                Equipment = new Equipment(),
                EquipmentTypes = new EquipmentTypes()
            };
        }


        [Title("sage100/em/2")]
        public Api ApiConfig { get; set; }


        public class Equipment
        {
            [Description("eqpmnt -> sage100/em/2/equipment")]
            public bool Enable { get; set; }
        }

        public class EquipmentTypes
        {
            [Description("eqptyp -> sage100/em/2/equipment_types")]
            public bool Enable { get; set; }
        }


        public class Api
        {
            [Title("Equipment")]
            public Equipment Equipment { get; set; }

            [Title("Equipment Types")]
            public EquipmentTypes EquipmentTypes { get; set; }
        }
    }
}
