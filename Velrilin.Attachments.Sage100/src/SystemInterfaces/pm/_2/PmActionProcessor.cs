/*
 * Runs a queued-action service that routes two change-order actions, add and change, to their
 * handler types, each under its own action path. The constructor registers both handlers and reads
 * the base service's Config to decide, per action, whether queued events are processed.
 * PmActionProcessorConfig creates its nested ApiConfig and ChangeOrders objects up front, so a
 * fresh config has both sections with both flags false.
 */
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using System.Net.Http;
using System.Threading;
using Velrilin.Attachments.Sage100.Extensions;
using Velrilin.Attachments.Sage100.Mbxml;
using Velrilin.Attachments.Sage100.Mbxml.Requests;
using Velrilin.Attachments.Sage100.Mbxml.Responses;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100.pm._2.Models;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.SystemInterfaces.pm._2.change_orders.add;
using Velrilin.Attachments.Sage100.SystemInterfaces.pm._2.change_orders.change;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.pm._2
{
    [ServiceRunner(ServiceRunnerName, typeof(PmActionProcessorConfig), typeof(Sage100SystemConfig))]
    public class PmActionProcessor : QueuedActionHandlerApiServiceV2<PmActionProcessorConfig, Sage100SystemConfig>
    {
        public const string ServiceRunnerName = "sage100/pm/2 Action Processor";

        public PmActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken,
            IHttpClientFactory httpClientFactory, ILogger logger) 
            : base(jobContext, cancellationToken, httpClientFactory, logger)
        {
            const string AddChangeOrdersUrl = "sage100/pm/2/change_orders/add";
            // The null-conditional chain means a null ApiConfig, a null ChangeOrders or an unset
            // flag all leave queued add events unprocessed rather than throwing.
            RegisterHandlerForDataObjectAction<AddChangeOrderActionHandler>(AddChangeOrdersUrl,
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = base.Config.ApiConfig?.ChangeOrders?.Enable_add ?? false,
                });

            const string ChangeChangeOrdersUrl = "sage100/pm/2/change_orders/change";
            // Gated the same way as the add action, by its own flag, so either action can be
            // switched on without the other.
            RegisterHandlerForDataObjectAction<ChangeChangeOrderActionHandler>(ChangeChangeOrdersUrl, new QueuedActionHandlerConfig()
            {
                ProcessQueuedEvent = base.Config.ApiConfig?.ChangeOrders?.Enable_change ?? false,
            });
        }
    }

    public class PmActionProcessorConfig : QueuedActionHandlerServiceConfigV2
    {
        public PmActionProcessorConfig()
        {
            // Building the nested objects here gives a default config a non-null path to both
            // flags; a config whose sections end up null still falls back to disabled through the
            // ?? false above.
            ApiConfig = new Api()
            {
                ChangeOrders = new ChangeOrders(),
            }; 
        }

        [Title("sage100/pm/2")]
        public Api ApiConfig { get; set; }

        public class ChangeOrders
        {

            [Description("sage100/pm/2/change_orders/add")]
            public bool Enable_add { get; set; }

            [Description("sage100/pm/2/change_orders/change")]
            public bool Enable_change { get; set; }

        }

        public class Api
        {
            [Title("change_orders")]
            public ChangeOrders ChangeOrders { get; set; }

        }
    }


}
