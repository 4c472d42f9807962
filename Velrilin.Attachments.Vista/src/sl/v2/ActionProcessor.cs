/*
 * Registers the queued actions this service answers under vista/sl/2 and defines the settings that
 * switch each one on. The ActionProcessor constructor pairs each action path with a handler type
 * and a QueuedActionHandlerConfig. That config's ProcessQueuedEvent flag comes from a matching
 * property in ActionProcessorConfig, so the nested config sections and the registration regions
 * must stay in step. Registration itself is unconditional; only the flag varies, and a missing
 * section or switch gives false. The ServiceRunner attribute ties the service name to these config
 * and system schema types.
 */
using System.Threading;
using Autofac;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.sl.v2.co_batches.cancel;
using Velrilin.Attachments.Vista.sl.v2.sl_batches.cancel;
using Velrilin.Attachments.Vista.sl.v2.sl_batches.post;
using Velrilin.Attachments.Vista.sl.v2.sl_batches.add;
using Velrilin.Attachments.Vista.sl.v2.co_batches.post;
using Velrilin.Attachments.Vista.sl.v2.co_batches.add;
using Velrilin.Attachments.Vista.sl.v2.sl_batch_entries.add;
using Velrilin.Attachments.Vista.sl.v2.compliances.add;
using Velrilin.Attachments.Vista.sl.v2.compliances.change;
using Velrilin.Attachments.Vista.sl.v2.compliances.remove;
using Velrilin.Attachments.Vista.sl.v2.co_batch_entries.add;
using Velrilin.Attachments.Vista.sl.v2.subcontracts.refresh_cache;
using Velrilin.Attachments.Vista.sl.v2.change_orders.refresh_cache;
using PriviNia.Core.SystemInterface;
using PriviNia.Core.Plugins.ServiceRunner;

namespace Velrilin.Attachments.Vista.sl.v2
{
    /// <summary>
    /// An attribute argument must be a compile-time constant, which is why ServiceName is declared
    /// const. The two schema types named here match the base class's type arguments, so changing
    /// one side alone would leave the attribute and the base describing different config types.
    /// </summary>
    [ServiceRunner(
        serviceName: ServiceName,
        configSchemaType: typeof(ActionProcessorConfig),
        systemSchemaType: typeof(ViewpointSystemConfig))]
    public class ActionProcessor : QueuedActionHandlerApiServiceV2<ActionProcessorConfig, ViewpointSystemConfig>
    {
        /// <summary>
        /// Name under which the runner exposes this processor; the attribute above reads it, so
        /// renaming it changes how the service is identified.
        /// </summary>
        public const string ServiceName = "vista/sl/2 Action Processor";

        /// <summary>
        /// jobContext and cancellationToken go straight to the base. Config is only read in the
        /// body that follows, so it holds whatever the base loaded during its own construction.
        /// </summary>
        public ActionProcessor(
            IServiceJobContext jobContext,
            CancellationToken cancellationToken)
            : base(jobContext, cancellationToken)
        {

            #region sl_batches_cancel
            // Each region follows the same three steps. It builds an action path of the form
            // vista/sl/2/section/verb, then a handler config whose flag comes from the matching
            // Enable_ property, then a registration tying the path to a handler type. The
            // interpolated strings contain no holes, so each path is a fixed literal.
            var queueaction = $"vista/sl/2/sl_batches/cancel";

            // The ?. chain makes a null ApiConfig or a null sl_batches section evaluate to null,
            // and ?? false turns that into a handler registered with processing off instead of a
            // NullReferenceException.
            var handler_config = new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config.ApiConfig?.sl_batches?.Enable_cancel ?? false
            };

            RegisterHandlerForDataObjectAction<CancelSLBatchesHandler>(queueaction, handler_config);

            #endregion
            #region sl_batches_add
            var queueaction_sl_batches_add = $"vista/sl/2/sl_batches/add";

            var handler_config_sl_batches_add = new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config.ApiConfig?.sl_batches?.Enable_add ?? false
            };

            // The type is written as sl_batches.add.Handler because both the sl_batches.add and
            // sl_batch_entries.add namespaces are imported and each declares a type called
            // Handler; the prefix keeps the two apart.
            RegisterHandlerForDataObjectAction<sl_batches.add.Handler>(queueaction_sl_batches_add, handler_config_sl_batches_add);
            #endregion
            #region co_batches_add
            var queueaction_co_batches_add = $"vista/sl/2/co_batches/add";

            var handler_config_co_batches_add = new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config.ApiConfig?.co_batches?.Enable_add ?? false
            };

            RegisterHandlerForDataObjectAction<AddCoBatchesHandler>(queueaction_co_batches_add, handler_config_co_batches_add);
            #endregion

            #region co_batches_cancel
            var queueaction_co_batches_cancel = $"vista/sl/2/co_batches/cancel";

            var handler_config_co_batches_cancel = new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config.ApiConfig?.co_batches?.Enable_cancel ?? false
            };

            RegisterHandlerForDataObjectAction<CancelCoBatchesHandler>(queueaction_co_batches_cancel, handler_config_co_batches_cancel);
            #endregion

            #region sl_batch_entries_add
            var queueaction_sl_batch_entries_add = $"vista/sl/2/sl_batch_entries/add";

            var handler_config_sl_batch_entries_add = new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config.ApiConfig?.sl_batch_entries?.Enable_add ?? false
            };

            // Qualified for the same reason as the sl_batches add handler: a bare Handler would be
            // ambiguous between the two imported namespaces.
            RegisterHandlerForDataObjectAction<sl_batch_entries.add.Handler>(queueaction_sl_batch_entries_add, handler_config_sl_batch_entries_add);
            #endregion

            #region compliances_add
            // The three compliances regions read one config section. Each verb has its own switch,
            // so add, change and remove can be enabled independently, for example add on while
            // remove stays off.
            var queueaction_compliances_add = $"vista/sl/2/compliances/add";

            var handler_config_compliances_add = new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config.ApiConfig?.compliances?.Enable_add ?? false
            };

            RegisterHandlerForDataObjectAction<AddCompliancesHandler>(queueaction_compliances_add, handler_config_compliances_add);
            #endregion

            #region compliances_change
            var queueaction_compliances_change = $"vista/sl/2/compliances/change";

            var handler_config_compliances_change = new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config.ApiConfig?.compliances?.Enable_change ?? false
            };

            RegisterHandlerForDataObjectAction<ChangeCompliancesHandler>(queueaction_compliances_change, handler_config_compliances_change);
            #endregion

            #region compliances_remove
            var queueaction_compliances_remove = $"vista/sl/2/compliances/remove";

            var handler_config_compliances_remove = new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config.ApiConfig?.compliances?.Enable_remove ?? false
            };

            RegisterHandlerForDataObjectAction<RemoveCompliancesHandler>(queueaction_compliances_remove, handler_config_compliances_remove);
            #endregion

            #region co_batches_post
            var queueaction_co_batches_post = $"vista/sl/2/co_batches/post";

            var handler_config_co_batches_post = new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config.ApiConfig?.co_batches?.Enable_post ?? false
            };

            // The post handlers for co_batches and sl_batches read Enable_post from their own
            // sections, separate from add and cancel in the same section.
            RegisterHandlerForDataObjectAction<CoBatchesPostHandler>(queueaction_co_batches_post, handler_config_co_batches_post);
            #endregion

            #region sl_batches_post
            var queueaction_sl_batches_post = $"vista/sl/2/sl_batches/post";

            var handler_config_sl_batches_post= new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config.ApiConfig?.sl_batches?.Enable_post ?? false
            };

            RegisterHandlerForDataObjectAction<SlBatchesPostHandler>(queueaction_sl_batches_post, handler_config_sl_batches_post);
            #endregion

            #region co_batch_entries_add
            var queueaction_co_batch_entries_add = $"vista/sl/2/co_batch_entries/add";

            var handler_config_co_batch_entries_add = new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config.ApiConfig?.co_batch_entries?.Enable_add ?? false
            };

            // The flag for this path comes from the co_batch_entries section, which the schema
            // titles "SL Change Order Batch Entries".
            RegisterHandlerForDataObjectAction<SlCoBatchEntriesAddHandler>(queueaction_co_batch_entries_add, handler_config_co_batch_entries_add);
            #endregion

            #region subcontracts_refresh_cache
            var queueaction_subcontracts_refresh_cache = $"vista/sl/2/subcontracts/refresh_cache";

            var handler_config_subcontracts_refresh_cache = new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config.ApiConfig?.subcontracts?.Enable_refresh_cache ?? false
            };

            RegisterHandlerForDataObjectAction<RefreshCacheSubcontratctsHandler>(queueaction_subcontracts_refresh_cache, handler_config_subcontracts_refresh_cache);
            #endregion

            #region subcontracts_refresh_many
            var queueaction_subcontracts_refresh_many = $"vista/sl/2/subcontracts/refresh_many";

            var handler_config_subcontracts_refresh_many = new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config.ApiConfig?.subcontracts?.Enable_refresh_many ?? false
            };

            // refresh_many is registered with ManyActionHandler closed over the same handler type
            // used for refresh_cache. It has its own switch, so enabling refresh_cache alone
            // leaves refresh_many off.
            RegisterHandlerForDataObjectAction<ManyActionHandler<RefreshCacheSubcontratctsHandler>>(queueaction_subcontracts_refresh_many, handler_config_subcontracts_refresh_many);
            #endregion

            #region change_orders_refresh
            var queueaction_change_orders_refresh_cache = $"vista/sl/2/change_orders/refresh_cache";

            var handler_config_change_orders_refresh_cache = new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config.ApiConfig?.change_orders?.Enable_refresh_cache ?? false
            };

            RegisterHandlerForDataObjectAction<SlChangeOrdersRefreshCacheHandler>(queueaction_change_orders_refresh_cache, handler_config_change_orders_refresh_cache);
            #endregion

            #region change_orders_refresh_many
            var queueaction_change_orders_refresh_many = $"vista/sl/2/change_orders/refresh_many";

            var handler_config_change_orders_refresh_many = new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config.ApiConfig?.change_orders?.Enable_refresh_many ?? false
            };

            // Same pairing as for subcontracts: the single refresh_cache handler type is the type
            // argument here, and Enable_refresh_many controls this path separately.
            RegisterHandlerForDataObjectAction<ManyActionHandler<SlChangeOrdersRefreshCacheHandler>>(queueaction_change_orders_refresh_many, handler_config_change_orders_refresh_many);
            #endregion
        }
    }

    /// <summary>
    /// Schema for the processor's settings: one ApiConfig property whose nested sections hold the
    /// boolean Enable_ switches read by the constructor. Each section's class name is also the name
    /// of its Api property, so a path such as ApiConfig.sl_batches.Enable_cancel reads the same in
    /// both places.
    /// </summary>
    public class ActionProcessorConfig : QueuedActionHandlerServiceConfigV2
    {
        /// <summary>
        /// The Title and Description attributes only label entries in the config schema; the
        /// constructor never reads their strings.
        /// </summary>
        [PriviNia.Core.ServiceConfigSchema.Attributes.Title("vista/sl/2")]
        public Api ApiConfig { set; get; }

        /// <summary>
        /// An unset bool keeps the C# default of false, so every action stays off unless its switch
        /// is explicitly true.
        /// </summary>
        public class sl_batch_entries
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("vista/sl/2/sl_batch_entries/add")]
            public bool Enable_add { set; get; }
        }

        public class sl_batches
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("vista/sl/2/sl_batches/add")]
            public bool Enable_add { set; get; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("vista/sl/2/sl_batches/post")]
            public bool Enable_post { set; get; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("vista/sl/2/sl_batches/cancel")]
            public bool Enable_cancel { set; get; }
        }

        public class co_batches
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("vista/sl/2/co_batches/add")]
            public bool Enable_add { set; get; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("vista/sl/2/co_batches/cancel")]
            public bool Enable_cancel { set; get; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("vista/sl/2/co_batches/post")]
            public bool Enable_post { set; get; }
        }

        public class compliances
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("vista/sl/2/compliances/add")]
            public bool Enable_add { set; get; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("vista/sl/2/compliances/change")]
            public bool Enable_change { set; get; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("vista/sl/2/compliances/remove")]
            public bool Enable_remove { set; get; }
        }

        public class co_batch_entries
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("vista/sl/2/co_batch_entries/actions/add")]
            public bool Enable_add { set; get; }
        }

        public class subcontracts
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("vista/sl/2/subcontracts/refresh_cache")]
            public bool Enable_refresh_cache { set; get; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("vista/sl/2/subcontracts/refresh_many")]
            public bool Enable_refresh_many { set; get; }
        }

        public class change_orders
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("vista/sl/change_orders/refresh_cache")]
            public bool Enable_refresh_cache { set; get; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("vista/sl/change_orders/refresh_many")]
            public bool Enable_refresh_many { set; get; }
        }

        /// <summary>
        /// Groups the sections. A section that is never assigned is null, and the constructor's ?.
        /// chains treat that as every switch in it being false.
        /// </summary>
        public class Api
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("SL Batches")]
            public sl_batches sl_batches { set; get; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("CO Batches")]
            public co_batches co_batches { set; get; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("SL Batch Entries")]
            public sl_batch_entries sl_batch_entries { set; get; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Compliances")]
            public compliances compliances { set; get; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("SL Change Order Batch Entries")]
            public co_batch_entries co_batch_entries { set; get; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Subcontracts")]
            public subcontracts subcontracts { set; get; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Change Orders")]
            public change_orders change_orders { set; get; }
        }
    }
}
