/*
 * Hosts a queued-action service that maps four route strings for resource master and employment
 * history records to their handler types, each switched on or off by its own boolean in the
 * service config. The constructor registers all four handlers after the base constructor has run,
 * and reads the flags from the Config property. ActionProcessorConfig builds its nested sections
 * up front, so a new config has every flag present and false.
 */
using System.Threading;
using Autofac;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.hr.v2.resource_emp_history.add;
using Velrilin.Attachments.Vista.hr.v2.resource_emp_history.change;
using Velrilin.Attachments.Vista.hr.v2.resource_master.add;
using Velrilin.Attachments.Vista.hr.v2.resource_master.update;

namespace Velrilin.Attachments.Vista.hr.v2
{
    /// <summary>
    /// The runner name here repeats ServiceName, so changing one without the other leaves the two
    /// out of step.
    /// </summary>
    [PriviNia.Core.Plugins.ServiceRunner.ServiceRunner("vista/hr/2 Action Processor", typeof(ActionProcessorConfig), typeof(ViewpointSystemConfig))]
    public class ActionProcessor : QueuedActionHandlerApiServiceV2<ActionProcessorConfig, ViewpointSystemConfig>
    {
        public const string ServiceName = "vista/hr/2 Action Processor";

        public ActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken) : 
            base(jobContext, cancellationToken)
        {
            // Each registration binds a route string to a handler type. ProcessQueuedEvent comes
            // from the matching flag, and the null-conditional chain turns a missing Config,
            // ApiConfig or section into false, so the action stays disabled instead of throwing.
            this.RegisterHandlerForDataObjectAction<AddResourceMasterHandler>("vista/hr/2/resources/add", new QueuedActionHandlerConfig { ProcessQueuedEvent = this.Config?.ApiConfig?.ResourceMaster?.Enable_Add ?? false });
            this.RegisterHandlerForDataObjectAction<UpdateResourceMasterHandler>("vista/hr/2/resources/update", new QueuedActionHandlerConfig { ProcessQueuedEvent = this.Config?.ApiConfig?.ResourceMaster?.Enable_Update ?? false });
            this.RegisterHandlerForDataObjectAction<ResourceEmpHistoryAddHandler>("vista/hr/2/resource_emp_history/add", new QueuedActionHandlerConfig { ProcessQueuedEvent = this.Config?.ApiConfig?.ResourceEmpHistory?.Enable_add ?? false });
            this.RegisterHandlerForDataObjectAction<ResourceEmpHistoryChangeHandler>("vista/hr/2/resource_emp_history/change", new QueuedActionHandlerConfig { ProcessQueuedEvent = this.Config?.ApiConfig?.ResourceEmpHistory?.Enable_change ?? false });
           
        }
    }

    /// <summary>
    /// Config schema for this service: ApiConfig groups the per-action enable flags under
    /// ResourceMaster and ResourceEmpHistory.
    /// </summary>
    public class ActionProcessorConfig: QueuedActionHandlerServiceConfigV2
    {
        public ActionProcessorConfig()
        {
            // Both sections are created here so that their flags default to false instead of
            // sitting behind a null section.
            this.ApiConfig = new Api
            {
                ResourceMaster = new ResourceMaster(),
                ResourceEmpHistory = new ResourceEmpHistory()
            };
        }

        [Title("vista/hr/2")]
        public Api ApiConfig { get; set; }

        public class Api
        {
            public ResourceMaster ResourceMaster { get; set; }
            
            [Title("Resource Employment History")]
            public ResourceEmpHistory ResourceEmpHistory { get; set; }
        }

        public class ResourceMaster
        {
            /// <summary>
            /// The description text is the same route string that ActionProcessor registers for
            /// this flag.
            /// </summary>
            [Description("vista/hr/2/resources/update")]
            public bool Enable_Update { get; set; }

            [Description("vista/hr/2/resources/add")]
            public bool Enable_Add { get; set; }
        }

        public class ResourceEmpHistory
        {
            [Description("vista/hr/2/resource_emp_history/add")]
            public bool Enable_add { get; set; }

            [Description("vista/hr/2/resource_emp_history/change")]
            public bool Enable_change { get; set; }
        }
    }
}
