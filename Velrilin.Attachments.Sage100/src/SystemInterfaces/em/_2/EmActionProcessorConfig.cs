/*
 * Settings schema for the equipment action processor: one Equipment section with a switch for the
 * add action and one for the change action, both false unless set.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;


namespace Velrilin.Attachments.Sage100.SystemInterfaces.em._2
{
    public class EmActionProcessorConfig : QueuedActionHandlerServiceConfigV2
    {
        /// <summary>
        /// Creating the nested sections here keeps Config.ApiConfig?.Equipment non-null for a
        /// default config, so only the two bools decide whether actions are processed.
        /// </summary>
        public EmActionProcessorConfig()
        {
            ApiConfig = new Api
            {
                Equipment = new Equipment()
            };
        }


        [Title("sage100/em/2")]
        public Api ApiConfig { get; set; }


        public class Api
        {
            [Title("Equipment")]
            public Equipment Equipment { get; set; }
        }

        public class Equipment
        {

            [Description("eqpmnt -> sage100/em/2/equipment/add")]
            public bool Enable_add { get; set; }

            [Description("eqpmnt -> sage100/em/2/equipment/change")]
            public bool Enable_change { get; set; }
        }
    }
}
