/*
 * Hosts a queued action service that routes each incoming action pointer under vista/sm/2 to a
 * handler class, and defines the settings that switch queued processing on for each action. The
 * constructor registers nine pointer-to-handler pairs, each reading its own Enable flag from
 * ActionProcessorConfig. The ServiceRunner attribute ties the service name to
 * ActionProcessorConfig and ViewpointSystemConfig. Config is read in the constructor body after
 * the base constructor has run, so the flags come from whatever configuration the base exposes at
 * that point.
 */
#region

using System.Threading;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;

#endregion

namespace Velrilin.Attachments.Vista.sm.v2
{
    [ServiceRunner(ServiceName, typeof(ActionProcessorConfig), typeof(ViewpointSystemConfig))]
    public class ActionProcessor : QueuedActionHandlerApiServiceV2<ActionProcessorConfig, ViewpointSystemConfig>
    {
        #region Constructors

        /// <summary>
        /// If Config, ApiConfig or the section for an action is null, the null-conditional chain
        /// falls back to false. That action is still registered, but its queued events are not
        /// processed. Only ProcessQueuedEvent is set, so the other QueuedActionHandlerConfig
        /// members keep their defaults.
        /// </summary>
        public ActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken)
            : base(jobContext, cancellationToken)
        {
            //Workorder Completed Actions
            this.RegisterHandlerForDataObjectAction<sm.v2.wo_work_completeds.add_misc.Handler>(
                "vista/sm/2/wo_work_completeds/add_misc",
                new QueuedActionHandlerConfig
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.WorkOrderCompleteds?.Enable_Add ?? false,
                });

            this.RegisterHandlerForDataObjectAction<sm.v2.customer.add.AddCustomerHandler>(
                "vista/sm/2/customers/add",
                new QueuedActionHandlerConfig
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Customers?.Enable_Add ?? false,
                });
            this.RegisterHandlerForDataObjectAction<sm.v2.customers.change.ChangeCustomerHandler>(
                "vista/sm/2/customers/change",
                new QueuedActionHandlerConfig
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Customers?.Enable_Change ?? false,
                });
            this.RegisterHandlerForDataObjectAction<sm.v2.agreements.add.AddAgreementsHandler>(
                "vista/sm/2/agreements/add",
                new QueuedActionHandlerConfig
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Agreements?.Enable_Add ?? false,
                });

            this.RegisterHandlerForDataObjectAction<sm.v2.agreements.change.ChangeAgreementsHandler>(
                "vista/sm/2/agreements/change",
                new QueuedActionHandlerConfig
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Agreements?.Enable_Change ?? false,
                });

            // This registration and the next one both read the WorkOrderQuotes section, one flag
            // each. That lets quote changes and quote adds be switched on separately.
            this.RegisterHandlerForDataObjectAction<sm.v2.work_orders_quotes.change.ChangeWorkOrderHandler>(
                "vista/sm/2/work_order_quotes/change",
                new QueuedActionHandlerConfig
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.WorkOrderQuotes?.Enable_Change ?? false,
                });

            this.RegisterHandlerForDataObjectAction<sm.v2.work_order_quotes.add.AddWorkOrderQuotesHandler>(
                "vista/sm/2/work_order_quotes/add",
                new QueuedActionHandlerConfig
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.WorkOrderQuotes?.Enable_Add ?? false,
                });

            this.RegisterHandlerForDataObjectAction<sm.v2.call_handlers.change.CallHandlersChangeActionHandler>(
                "vista/sm/2/call_handlers/change",
                new QueuedActionHandlerConfig
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.CallHandler?.Enable_Change ?? false,
                });

            this.RegisterHandlerForDataObjectAction<sm.v2.call_handlers.add.CallHandlerAddAction>(
                "vista/sm/2/call_handlers/add",
                new QueuedActionHandlerConfig
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.CallHandler?.Enable_Add ?? false,
                });
        }

        #endregion

        #region Fields

        /// <summary>
        /// Also used as the first argument of the ServiceRunner attribute above, so changing it
        /// changes the name the service is registered under.
        /// </summary>
        public const string ServiceName = "vista/sm/2 Action Processor";

        #endregion

    }

    /// <summary>
    /// Settings bound to the service through the ServiceRunner attribute. The Title and Description
    /// attributes label each section and flag, and each Description repeats the action pointer that
    /// its flag controls.
    /// </summary>
    public class ActionProcessorConfig : QueuedActionHandlerServiceConfigV2
    {
        /// <summary>
        /// Has no initializer, so it stays null unless the loaded configuration supplies it. When
        /// it is null, the fallbacks in the constructor leave every action disabled.
        /// </summary>
        [Title("vista/sm/2")]
        public Api ApiConfig { get; set; }

        #region Nested type: WorkOrderCompleted

        public class WorkOrderCompleted
        {
            [Description("vista/sm/2/wo_work_completeds/add_misc")]
            public bool Enable_Add { get; set; }
        }
        #endregion
        #region Nested type: Customers

        /// <summary>
        /// Enable_Add gates customers/add and Enable_Change gates customers/change. Both default to
        /// false.
        /// </summary>
        public class Customers
        {
            [Description("vista/sm/2/customers/add")]
            public bool Enable_Add
            {
                get;
                set;
            }

            [Description("vista/sm/2/customers/change")]
            public bool Enable_Change
            {
                get;
                set;
            }
        }

        #endregion
        #region Nested type: Agreements

        public class Agreements
        {
            [Description("vista/sm/2/agreements/add")]
            public bool Enable_Add
            {
                get;
                set;
            }

            [Description("vista/sm/2/agreements/change")]
            public bool Enable_Change
            {
                get;
                set;
            }
        }




        #endregion
        #region Nested type: WorkOrderQuotes
        public class WorkOrderQuotes
        {
            [Description("vista/sm/2/work_order_quotes/change")]
            public bool Enable_Change
            {
                get;
                set;
            }
            [Description("vista/sm/2/work_order_quotes/add")]
            public bool Enable_Add
            {
                get;
                set;
            }
        }

        #endregion

        #region Nested type: CallHandler
        /// <summary>
        /// Read by the last two registrations in the constructor. The two flags are independent, so
        /// add can be on while change is off.
        /// </summary>
        public class CallHandler
        {
            [Description("vista/sm/2/call_handlers/change")]
            public bool Enable_Change
            {
                get;
                set;
            }

            [Description("vista/sm/2/call_handlers/add")]
            public bool Enable_Add
            {
                get;
                set;
            }
        }
        #endregion

        #region Nested type: Api

        /// <summary>
        /// Groups one section per action family. None of the five properties has an initializer, so
        /// a section missing from configuration is null and all of its actions stay disabled.
        /// </summary>
        public class Api
        {
            [Title("WorkOrderCompleteds")]
            public WorkOrderCompleted WorkOrderCompleteds { get; set; }
            [Title("Customers")]
            public Customers Customers { get; set; }

            [Title("Agreements")]
            public Agreements Agreements { get; set; }

            [Title("WorkOrderQuotes")]
            public WorkOrderQuotes WorkOrderQuotes { get; set; }

            [Title("CallHandler")]
            public CallHandler CallHandler { get; set; }
        }

        #endregion
    }
}
