/*
 * Runs as a service that processes queued daily payroll add requests, binding the single-add and
 * bulk-add action tokens to their handlers. Whether each handler processes queued events comes
 * from the runner's configuration, and both switches default to off.
 */
using System.Net.Http;
using Velrilin.Attachments.Sage100.ConfigModels;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using System.Data.SqlClient;
using ChangeAndDeletionTooling;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using System.Threading;
using Velrilin.Attachments.Sage100.SystemInterfaces.pr._2.daily_payrolls.add;
using Velrilin.Attachments.Sage100.SystemInterfaces.pr._2.daily_payrolls.add_many;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.pr._2
{
    [ServiceRunner("sage100/pr/2 Action Processor", typeof(PrActionProcessorConfig), typeof(Sage100SystemConfig))]
    public class PrActionProcessor : QueuedActionHandlerApiServiceV2<PrActionProcessorConfig, Sage100SystemConfig>
    {
        public PrActionProcessor(
            IServiceJobContext jobContext, 
            CancellationToken cancellationToken,
            IHttpClientFactory httpClientFactory, 
            ILogger logger) 
            : base(jobContext, cancellationToken, httpClientFactory, logger)
        {
            var addDailyPayrollApiToken = "sage100/pr/2/daily_payrolls/add";
            // Config is read here after the base constructor has run. If ApiConfig or
            // DailyPayrolls is missing, the value falls back to false and the handler is
            // registered with ProcessQueuedEvent off.
            this.RegisterHandlerForDataObjectAction<AddDailyPayrollActionHandler>(
                addDailyPayrollApiToken,
                new QueuedActionHandlerConfig { ProcessQueuedEvent = Config.ApiConfig?.DailyPayrolls?.Enable_add ?? false });


            var addDailyPayrollsApiToken = "sage100/pr/2/daily_payrolls/add_many";
            // The bulk handler has its own switch, so add_many can be enabled while single add
            // stays off.
            this.RegisterHandlerForDataObjectAction<AddManyHandler>(
                addDailyPayrollsApiToken,
                new QueuedActionHandlerConfig { ProcessQueuedEvent = Config.ApiConfig?.DailyPayrolls?.Enable_add_many ?? false });
        }
    }

    public class PrActionProcessorConfig : QueuedActionHandlerServiceConfigV2
    {
        public PrActionProcessorConfig()
        {
            // Creating the nested sections up front gives a fresh config both flags as false
            // instead of null sections.
            this.ApiConfig = new Api
            {
                DailyPayrolls = new DailyPayrolls(),
            };
        }

        [Title("sage100/pr/2")]
        public Api ApiConfig { get; set; }

        public class Api
        {
            [Title("Daily Payrolls")]
            public DailyPayrolls DailyPayrolls { get; set; }
        }

        public class DailyPayrolls
        {
            /// <summary>
            /// Each Description names the source table and the action token that the switch
            /// controls.
            /// </summary>
            [Description("dlypyr -> sage100/pr/2/daily_payrolls/add")]
            public bool Enable_add { get; set; }
            
            [Description("dlypyr -> sage100/pr/2/daily_payrolls/add_many")]
            public bool Enable_add_many { get; set; }
        }
    }
}
