/*
 * Configuration schema for the vista/sm/2 action processor. ApiConfig groups one section per
 * object type, and each boolean turns queued processing on for the add or change action path named
 * in its Description. Neither ApiConfig nor any section has an initializer, so an unset section is
 * null and ActionProcessor reads its flags as false.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.sm.v2
{
    public class ActionProcessorConfig : QueuedActionHandlerServiceConfigV2
    {
        [Title("vista/sm/2")]
        public Api ApiConfig { get; set; }

        public class WorkOrderCompleted
        {
            [Description("vista/sm/2/wo_work_completeds/add_misc")]
            public bool Enable_Add { get; set; }
        }

        public class Customers
        {
            [Description("vista/sm/2/customers/add")]
            public bool Enable_Add { get; set; }
            [Description("vista/sm/2/customers/change")]
            public bool Enable_Change { get; set; }
        }

        public class Agreements
        {
            [Description("vista/sm/2/agreements/add")]
            public bool Enable_Add { get; set; }
            [Description("vista/sm/2/agreements/change")]
            public bool Enable_Change { get; set; }
        }

        public class WorkOrderQuotes
        {
            [Description("vista/sm/2/work_order_quotes/change")]
            public bool Enable_Change { get; set; }
            [Description("vista/sm/2/work_order_quotes/add")]
            public bool Enable_Add { get; set; }
        }

        public class Api
        {
            /// <summary>
            /// The property name is plural while its type, WorkOrderCompleted, is singular;
            /// ActionProcessor reads it through WorkOrderCompleteds.
            /// </summary>
            [Title("WorkOrderCompleteds")]
            public WorkOrderCompleted WorkOrderCompleteds { get; set; }
            [Title("Customers")]
            public Customers Customers { get; set; }
            [Title("Agreements")]
            public Agreements Agreements { get; set; }
            [Title("WorkOrderQuotes")]
            public WorkOrderQuotes WorkOrderQuotes { get; set; }
        }
    }
}
