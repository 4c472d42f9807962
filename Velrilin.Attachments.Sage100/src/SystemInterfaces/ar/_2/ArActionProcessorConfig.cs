/*
 * Configuration for the queued action handler of the AR version 2 interface. It is a nested tree
 * of boolean switches, one for each add and change action on clients and on jobs. The constructor
 * builds the whole tree, so each switch exists and starts false.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;
using System.Net.Http;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ar._2
{
    public class ArActionProcessorConfig : QueuedActionHandlerServiceConfigV2
    {
        public ArActionProcessorConfig()
        {
            // Inside this class, Api, Clients and Jobs resolve to the nested types below, not to
            // the namespace-level types of the same names in ArCacheWriterConfig.
            ApiConfig = new Api() { Clients = new Clients(), Jobs = new Jobs() };
        }
        [Title("sage100/ar/2")]
        public Api ApiConfig { get; set; }
        public class Clients
        {
            [Description("sage100/ar/2/clients/add")]
            public bool Enable_add { get; set; }
            [Description("sage100/ar/2/clients/change")]
            public bool Enable_change { get; set; }
        }
        public class Jobs
        {
            [Description("sage100/ar/2/Jobs/add")]
            public bool Enable_add { get; set; }
            [Description("sage100/ar/2/Jobs/change")]
            public bool Enable_change { get; set; }
        }
        public class Api
        {
            [Title("clients")]
            public Clients Clients { get; set; }

            [Title("Jobs")]
            public Jobs Jobs { get; set; }
        }
    }
}
