/*
 * Configuration for ActionProcessor: one Enable_add switch per action, grouped under ApiConfig,
 * and each switch defaults to false.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.dm.v2
{
    public class ActionProcessorConfig : QueuedActionHandlerServiceConfig
    {
        /// <summary>
        /// Every nested section is created up front, so the processor's null-conditional reads find
        /// real objects and an untouched config gives false flags rather than null sections.
        /// </summary>
        public ActionProcessorConfig()
        {
            SystemInterfaceConfig = new SystemInterfaceConfig();
            ApiConfig = new Api()
            {
                attachments = new attachments(),
                attachment_files = new attachment_files()
            };
        }

        [Title("vista/dm/2")]
        public Api ApiConfig { get; set; }
        
        public class attachments{[Description("vista/dm/2/attachments/add")]
            public bool Enable_add { get; set; }
        }
        
        /// <summary>
        /// ActionProcessor reads this flag to gate the cache_file action, even though the property
        /// name matches the add flag above.
        /// </summary>
        public class attachment_files{[Description("vista/dm/2/attachment_files/cache_file")]
            public bool Enable_add { get; set; }
        }
        
                public class Api
                {
                    [Title("Attachments")]
                    public attachments attachments { get; set; }
                    [Title("Attachment_Files")]
                    public attachment_files attachment_files { get; set; }
                }
    }
}
