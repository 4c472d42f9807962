/*
 * Registers three queued action handlers (invoice search, batch posting and the health monitor
 * run) under "vista/internal/2/..." action names, and declares the configuration that switches
 * each one on. The constructor body runs after the base constructor, and Config is read there as
 * each handler is registered. Each registration takes its ProcessQueuedEvent from one boolean in
 * ActionProcessorConfig.ApiConfig. The nested config classes mirror the action names, and their
 * Title and Description attributes label them.
 */
using System;
using System.Data.SqlClient;
using System.Threading;
using PriviNia.Core;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;


namespace Velrilin.Attachments.Vista.internal_api.v2
{
    [ServiceRunner(ServiceName, typeof(ActionProcessorConfig), typeof(ViewpointSystemConfig))]
    public class ActionProcessor : QueuedActionHandlerApiServiceV2<ActionProcessorConfig, ViewpointSystemConfig>
    {
        public const string ServiceName = "vista/internal/2 Action Processor";


        public ActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken)
            : base(jobContext, cancellationToken)
        {
            // The null-conditional chain plus "== true" turns a missing ApiConfig, a missing
            // section or an unset flag into false, so an action is processed only when its flag is
            // explicitly set. For example, an ApiConfig whose Invoices is null gives false here.
            this.RegisterHandlerForDataObjectAction<invoices.search.Handler>("vista/internal/2/invoices/search", new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.Invoices?.Enable_search == true,

            });
            this.RegisterHandlerForDataObjectAction<batches.post.Handler>("vista/internal/2/batches/post", new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.Batches?.Enable_post == true,
            });

            this.RegisterHandlerForDataObjectAction<health_monitor.run.Handler>("vista/internal/2/health_monitor/run", new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.HealthMonitor?.Enable_run == true,
            });
        }
    }
    public class ActionProcessorConfig : QueuedActionHandlerServiceConfigV2
    {
        [Title("vista/internal/2")]
        public Api ApiConfig { get; set; }

        public class invoices
        {
            [Description("vista/internal/2/invoices/search")]
            public bool Enable_search { get; set; }
        }

        public class Batches
        {
            [Description("vista/internal/2/batches/post")]
            public bool Enable_post { get; set; }
        }
        
        public class HealthMonitor
        {
            [Description("vista/internal/2/health_monitor/run")]
            public bool Enable_run { get; set; }
        }

        /// <summary>
        /// Has one section per action, and each section's single flag is read in the
        /// ActionProcessor constructor, so adding an action needs a section here and a registration
        /// there.
        /// </summary>
        public class Api
        {
            [Title("Invoices")]
            public invoices Invoices { get; set; }

            [Title("Batches")]
            public Batches Batches { get; set; }
            
            [Title("HealthMonitor")]
            public HealthMonitor HealthMonitor { get; set; }
        }
    }
}
