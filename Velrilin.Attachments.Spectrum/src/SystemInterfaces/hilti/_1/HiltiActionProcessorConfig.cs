/*
 * Holds the config for the hilti action processor on top of the queued-action service settings.
 * Its one flag, Enable_Add, switches on the equipment location transfer add handler.
 */
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.hilti._1
{
    public class HiltiActionProcessorConfig : QueuedActionHandlerServiceConfigV2
    {
        /// <summary>
        /// Creates EqLocTransfer up front, so the handler flag reads false by default instead of
        /// stopping at a null.
        /// </summary>
        public HiltiActionProcessorConfig() : base()
        {
            ApiConfig = new Api
            {
                EqLocTransfer = new EqLocTransfer()
            };
        }

        [Title("spectrum/hilti/1")]
        public Api ApiConfig { get; set; }

        public class Api
        {
            [Title("EqLocTransfer")]
            public EqLocTransfer EqLocTransfer { get; set; }
        }

        public class EqLocTransfer
        {
            [Description("spectrum/hilti/1/eq_loc_transfer/add")]
            public bool Enable_Add { get; set; }
        }

    }
}
