/*
 * Sets up a queued-action service that ties each vista/pm/2 action path to the handler type that
 * carries it out, and defines the settings that switch each path on. In the constructor the
 * processor reads one boolean per path from ActionProcessorConfig and passes it as
 * ProcessQueuedEvent with that path's registration. Every path is registered whether or not its
 * flag is set. The config class creates all of its sections up front. Its flags are plain bools
 * and so start false, which leaves every action off until a setting turns it on.
 */
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders.refresh_cache;
using Velrilin.Attachments.Vista.pm.v2.project_phases;
using Velrilin.Attachments.Vista.pm.v2.subcontract.chg_non_intfc_item;
using Velrilin.Attachments.Vista.pm.v2.subcontract.refresh_cache;
using System.Threading;

namespace Velrilin.Attachments.Vista.pm.v2
{
    /// <summary>
    /// The attribute pairs the service name with ActionProcessorConfig and ViewpointSystemConfig as
    /// the service's two configuration types.
    /// </summary>
    [ServiceRunner(ServiceName, typeof(ActionProcessorConfig), typeof(ViewpointSystemConfig))]
    public class ActionProcessor
        : QueuedActionHandlerApiServiceV2<ActionProcessorConfig, ViewpointSystemConfig>
    {
        /// <summary>
        /// This is a const because attribute arguments must be compile-time constants; changing the
        /// text changes the name passed to ServiceRunner above.
        /// </summary>
        public const string ServiceName = "vista/pm/2 Action Processor";

        /// <summary>
        /// Config is read inside this constructor, after the base constructor has run. Each flag is
        /// copied into a new QueuedActionHandlerConfig as a bool, so changing the config object
        /// after construction does not alter the registered values.
        /// </summary>
        public ActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken)
            : base(jobContext, cancellationToken)
        {
            {
                // Each registration sits in its own brace block so the names path and config can
                // be reused. If Config, ApiConfig or Contracts is null, the ?. chain yields null
                // and ?? turns it into false, which leaves the action disabled instead of
                // throwing.
                const string path = "vista/pm/2/contracts/add";
                var config = new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Contracts?.Enable_add ?? false
                };
                // The @ prefix lets the namespace segment add be written as an identifier despite
                // the contextual keyword; the resolved name is still add.
                RegisterHandlerForDataObjectAction<contracts.@add.Handler>(path, config);
            }

            {
                // Every pending change order path reads its own property on PendingChangeOrders,
                // so turning on one action never turns on another.
                const string path = "vista/pm/2/pend_change_orders/add";
                var config = new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.PendingChangeOrders?.Enable_add ?? false
                };
                RegisterHandlerForDataObjectAction<pend_change_orders.@add.Handler>(path, config);
            }

            {
                const string path = "vista/pm/2/pend_change_orders/add_line";
                var config = new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.PendingChangeOrders?.Enable_add_line ?? false
                };
                RegisterHandlerForDataObjectAction<pend_change_orders.add_line.Handler>(path, config);
            }

            {
                const string path = "vista/pm/2/pend_change_orders/add_estimate";
                var config = new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.PendingChangeOrders?.Enable_add_estimate ?? false
                };
                RegisterHandlerForDataObjectAction<pend_change_orders.add_estimate.Handler>(path, config);
            }

            {
                // The v2 path reuses the add_estimate namespace but registers Handler_V2 under its
                // own flag. The original and v2 add-estimate actions can therefore be enabled
                // independently, and with both flags on both paths are live.
                const string path = "vista/pm/2/pend_change_orders/add_estimate_v2";
                var config = new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.PendingChangeOrders?.Enable_add_estimate_v2 ?? false
                };
                RegisterHandlerForDataObjectAction<pend_change_orders.add_estimate.Handler_V2>(path, config);
            }

            {
                const string path = "vista/pm/2/pend_change_orders/change";
                var config = new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.PendingChangeOrders?.Enable_change ?? false
                };
                RegisterHandlerForDataObjectAction<pend_change_orders.change.Handler>(path, config);
            }

            {
                const string path = "vista/pm/2/pend_change_orders/change_line";
                var config = new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.PendingChangeOrders?.Enable_change_line ?? false
                };
                RegisterHandlerForDataObjectAction<pend_change_orders.change_line.Handler>(path, config);
            }

            {
                const string path = "vista/pm/2/pend_change_orders/change_estimate";
                var config = new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.PendingChangeOrders?.Enable_change_estimate ?? false
                };
                RegisterHandlerForDataObjectAction<pend_change_orders.change_estimate.Handler>(path, config);
            }

            {
                // This follows the same pattern as add_estimate_v2: Handler_V2 from the
                // change_estimate namespace, with a flag kept separate from
                // Enable_change_estimate.
                const string path = "vista/pm/2/pend_change_orders/change_estimate_v2";
                var config = new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.PendingChangeOrders?.Enable_change_estimate_v2 ?? false
                };
                RegisterHandlerForDataObjectAction<pend_change_orders.change_estimate.Handler_V2>(path, config);
            }

            {
                const string path = "vista/pm/2/pend_change_orders/remove";
                var config = new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.PendingChangeOrders?.Enable_remove ?? false
                };
                // @remove is the same verbatim-identifier form as @add; the namespace segment is
                // remove.
                RegisterHandlerForDataObjectAction<pend_change_orders.@remove.Handler>(path, config);
            }

            {
                const string path = "vista/pm/2/pend_change_orders/remove_line";
                var config = new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.PendingChangeOrders?.Enable_remove_line ?? false
                };
                RegisterHandlerForDataObjectAction<pend_change_orders.remove_line.Handler>(path, config);
            }

            {
                const string path = "vista/pm/2/pend_change_orders/remove_estimate";
                var config = new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.PendingChangeOrders?.Enable_remove_estimate ?? false
                };
                RegisterHandlerForDataObjectAction<pend_change_orders.remove_estimate.Handler>(path, config);
            }

            {
                const string path = "vista/pm/2/pend_change_orders/refresh_cache";
                var config = new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.PendingChangeOrders?.Enable_refresh_cache ?? false
                };
                // The refresh handler comes from the refresh_cache namespace imported at the top.
                // It is referred to by its own type name, not as Handler inside a path-named
                // namespace.
                RegisterHandlerForDataObjectAction<PendChangeOrderRefreshCacheHandler>(path,
                    config);
            }

            {
                const string path = "vista/pm/2/pend_change_orders/refresh_many";
                var config = new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.PendingChangeOrders?.Enable_refresh_many ?? false
                };
                // refresh_many registers the same refresh handler type wrapped in the generic
                // ManyActionHandler. Because it has its own flag, single and many refreshes can be
                // switched on separately.
                RegisterHandlerForDataObjectAction<ManyActionHandler<PendChangeOrderRefreshCacheHandler>>(path,
                    config);
            }

            {
                // Approved change orders have no v2 estimate or refresh paths. Only the eight
                // actions that have flags in ApprovedChangeOrders are registered here.
                const string path = "vista/pm/2/appd_change_orders/add";
                var config = new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.ApprovedChangeOrders?.Enable_add ?? false
                };
                RegisterHandlerForDataObjectAction<appd_change_orders.@add.Handler>(path, config);
            }

            {
                const string path = "vista/pm/2/appd_change_orders/add_line";
                var config = new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.ApprovedChangeOrders?.Enable_add_line ?? false
                };
                RegisterHandlerForDataObjectAction<appd_change_orders.add_line.Handler>(path, config);
            }

            {
                const string path = "vista/pm/2/appd_change_orders/change";
                var config = new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.ApprovedChangeOrders?.Enable_change ?? false
                };
                RegisterHandlerForDataObjectAction<appd_change_orders.change.Handler>(path, config);
            }

            {
                const string path = "vista/pm/2/appd_change_orders/change_line";
                var config = new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.ApprovedChangeOrders?.Enable_change_line ?? false
                };
                RegisterHandlerForDataObjectAction<appd_change_orders.change_line.Handler>(path, config);
            }

            {
                const string path = "vista/pm/2/appd_change_orders/change_estimate";
                var config = new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.ApprovedChangeOrders?.Enable_change_estimate ?? false
                };
                RegisterHandlerForDataObjectAction<appd_change_orders.change_estimate.Handler>(path, config);
            }

            {
                const string path = "vista/pm/2/appd_change_orders/remove";
                var config = new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.ApprovedChangeOrders?.Enable_remove ?? false
                };
                RegisterHandlerForDataObjectAction<appd_change_orders.@remove.Handler>(path, config);
            }

            {
                const string path = "vista/pm/2/appd_change_orders/remove_line";
                var config = new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.ApprovedChangeOrders?.Enable_remove_line ?? false
                };
                RegisterHandlerForDataObjectAction<appd_change_orders.remove_line.Handler>(path, config);
            }

            {
                const string path = "vista/pm/2/appd_change_orders/remove_estimate";
                var config = new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.ApprovedChangeOrders?.Enable_remove_estimate ?? false
                };
                RegisterHandlerForDataObjectAction<appd_change_orders.remove_estimate.Handler>(path, config);
            }

            {
                const string path = "vista/pm/2/projects/add";
                var config = new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Projects?.Enable_add ?? false
                };
                RegisterHandlerForDataObjectAction<projects.@add.Handler>(path, config);
            }

            {
                const string path = "vista/pm/2/project_phases/add";
                var config = new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.ProjectPhases?.Enable_add ?? false
                };
                // AddHandler comes from the project_phases namespace imported at the top. The
                // projects/add block above uses projects.add.Handler instead.
                RegisterHandlerForDataObjectAction<AddHandler>(path, config);
            }

            {
                // The path spells chg_non-intfc_item with a hyphen while the flag property uses
                // underscores, so neither name can be derived from the other.
                const string path = "vista/pm/2/subcontracts/chg_non-intfc_item";
                var config = new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Subcontract?.Enable_chg_non_intfc_item ?? false
                };
                RegisterHandlerForDataObjectAction<ChgNonIntfcItemActionHandler>(path, config);
            }

            {
                const string path = "vista/pm/2/subcontracts/refresh_cache";
                var config = new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Subcontract?.Enable_refresh_cache ?? false
                };
                RegisterHandlerForDataObjectAction<SubcontractsRefreshCacheHandler>(path,
                    config);
            }

            {
                // This mirrors the pending change order refresh_many registration: the subcontract
                // refresh handler wrapped in ManyActionHandler, under its own flag.
                const string path = "vista/pm/2/subcontracts/refresh_many";
                var config = new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Subcontract?.Enable_refresh_many ?? false
                };
                RegisterHandlerForDataObjectAction<ManyActionHandler<SubcontractsRefreshCacheHandler>>(path,
                    config);
            }
        }
    }

    /// <summary>
    /// Holds the settings for the action processor. It extends the base queued-action settings with
    /// the Api tree, whose bool leaves gate the registrations in ActionProcessor.
    /// </summary>
    public class ActionProcessorConfig
        : QueuedActionHandlerServiceConfigV2
    {
        /// <summary>
        /// Title labels this group in the configuration schema; the attributes here label settings
        /// and do not change their values.
        /// </summary>
        [Title("vista/pm/2")]
        public Api ApiConfig { get; set; }

        public ActionProcessorConfig()
        {
            // Every section is created here so a new config has no null sections. A section that
            // is later set to null is still handled by the ?. chains in ActionProcessor, which
            // read it as false.
            ApiConfig = new Api()
            {
                ApprovedChangeOrders = new ApprovedChangeOrders(),
                Contracts = new Contracts(),
                PendingChangeOrders = new PendingChangeOrders(),
                Projects = new Projects(),
                ProjectPhases = new ProjectPhases(),
                Subcontract = new Subcontract()
            };
        }


        /// <summary>
        /// Groups one section per resource. Each section is a plain class of bool flags, all false
        /// until set.
        /// </summary>
        public class Api
        {
            [Title("Approved Change Orders")] public ApprovedChangeOrders ApprovedChangeOrders { get; set; }
            [Title("Contracts")] public Contracts Contracts { get; set; }
            [Title("Pending Change Orders")] public PendingChangeOrders PendingChangeOrders { get; set; }
            [Title("Projects")] public Projects Projects { get; set; }
            [Title("Project Phases")] public ProjectPhases ProjectPhases { get; set; }
            [Title("Subcontract")] public Subcontract Subcontract { get; set; }
        }

        /// <summary>
        /// Contracts has a single flag, for the one contracts path registered in ActionProcessor.
        /// </summary>
        public class Contracts
        {
            [Description("vista/pm/2/contracts/add")]
            public bool Enable_add { get; set; }
        }

        /// <summary>
        /// There is one flag for each pending change order path registered in ActionProcessor,
        /// thirteen in all, including the two v2 estimate variants and both refresh forms.
        /// </summary>
        public class PendingChangeOrders
        {
            [Description("vista/pm/2/pend_change_orders/add")]
            public bool Enable_add { get; set; }

            [Description("vista/pm/2/pend_change_orders/add_line")]
            public bool Enable_add_line { get; set; }

            [Description("vista/pm/2/pend_change_orders/add_estimate")]
            public bool Enable_add_estimate { get; set; }

            [Description("vista/pm/2/pend_change_orders/add_estimate_v2")]
            public bool Enable_add_estimate_v2 { get; set; }

            [Description("vista/pm/2/pend_change_orders/change")]
            public bool Enable_change { get; set; }

            [Description("vista/pm/2/pend_change_orders/change_line")]
            public bool Enable_change_line { get; set; }

            [Description("vista/pm/2/pend_change_orders/change_estimate")]
            public bool Enable_change_estimate { get; set; }

            [Description("vista/pm/2/pend_change_orders/change_estimate_v2")]
            public bool Enable_change_estimate_v2 { get; set; }

            [Description("vista/pm/2/pend_change_orders/remove")]
            public bool Enable_remove { get; set; }

            [Description("vista/pm/2/pend_change_orders/remove_line")]
            public bool Enable_remove_line { get; set; }

            [Description("vista/pm/2/pend_change_orders/remove_estimate")]
            public bool Enable_remove_estimate { get; set; }

            [Description("vista/pm/2/pend_change_orders/refresh_cache")]
            public bool Enable_refresh_cache { get; set; }

            [Description("vista/pm/2/pend_change_orders/refresh_many")]
            public bool Enable_refresh_many { get; set; }
        }

        /// <summary>
        /// There are eight flags, matching the eight approved change order registrations one to
        /// one.
        /// </summary>
        public class ApprovedChangeOrders
        {
            [Description("vista/pm/2/appd_change_orders/add")]
            public bool Enable_add { get; set; }
            [Description("vista/pm/2/appd_change_orders/add_line")]
            public bool Enable_add_line { get; set; }
            [Description("vista/pm/2/appd_change_orders/change")]
            public bool Enable_change { get; set; }
            [Description("vista/pm/2/appd_change_orders/change_line")]
            public bool Enable_change_line { get; set; }
            [Description("vista/pm/2/appd_change_orders/change_estimate")]
            public bool Enable_change_estimate { get; set; }
            [Description("vista/pm/2/appd_change_orders/remove")]
            public bool Enable_remove { get; set; }
            [Description("vista/pm/2/appd_change_orders/remove_line")]
            public bool Enable_remove_line { get; set; }
            [Description("vista/pm/2/appd_change_orders/remove_estimate")]
            public bool Enable_remove_estimate { get; set; }
        }

        /// <summary>
        /// Projects and ProjectPhases each hold one add flag, read by the projects/add and
        /// project_phases/add blocks.
        /// </summary>
        public class Projects
        {
            [Description("vista/pm/2/projects/add")]
            public bool Enable_add { get; set; }
        }

        public class ProjectPhases
        {
            [Description("vista/pm/2/project_phases/add")]
            public bool Enable_add { get; set; }
        }

        /// <summary>
        /// Holds the flags for the three subcontract paths. Enable_chg_non_intfc_item gates the
        /// path written with a hyphen in ActionProcessor.
        /// </summary>
        public class Subcontract
        {
            [Description("vista/pm/2/subcontrac/chg_non_intfc_item")]
            public bool Enable_chg_non_intfc_item { get; set; }
            [Description("vista/pm/2/subcontracts/refresh_cache")]
            public bool Enable_refresh_cache { get; set; }
            [Description("vista/pm/2/subcontracts/refresh_many")]
            public bool Enable_refresh_many { get; set; }
        }
    }
}
