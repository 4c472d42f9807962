/*
 * Exposes AP queued-action processing as two service runners, cloud and connector app, which share
 * one abstract processor and one config type. The shared constructor registers four handlers, each
 * keyed by an action path. Each handler's ProcessQueuedEvent flag comes from the matching boolean
 * in ApActionProcessorConfig. The config constructor creates every nested section, and every flag
 * starts false, so no handler processes queued events until its flag is enabled.
 */
using System.Net.Http;
using System.Threading;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Spectrum.ConfigModels;


namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1
{
    /// <summary>
    /// The two runners differ only in the display name given to ServiceRunner and pass every
    /// argument unchanged to ApActionProcessor.
    /// </summary>
    [ServiceRunner("spectrum/ap/1 Action Processor", typeof(ApActionProcessorConfig), typeof(SpectrumSystemConfig))]
    public class CloudServiceActionProcessor : ApActionProcessor
    {
        public CloudServiceActionProcessor(
            IServiceJobContext jobContext, CancellationToken cancellationToken, IHttpClientFactory httpClientFactory, ILogger logger) : base(jobContext, cancellationToken, httpClientFactory, logger)
        {
        }
    }

    [ServiceRunner("spectrum/ap/1 Action Processor - Connector App", typeof(ApActionProcessorConfig), typeof(SpectrumSystemConfig))]
    public class ConnectorAppActionProcessor : ApActionProcessor
    {
        public ConnectorAppActionProcessor(
            IServiceJobContext jobContext, CancellationToken cancellationToken, IHttpClientFactory httpClientFactory, ILogger logger) : base(jobContext, cancellationToken, httpClientFactory, logger)
        {
        }
    }

    public abstract class ApActionProcessor : QueuedActionHandlerApiServiceV2<ApActionProcessorConfig, SpectrumSystemConfig>
    {
        /// <summary>
        /// Registration reads Config, so it relies on the base constructor having loaded it. The
        /// null-conditional chains mean a missing config, ApiConfig or section leaves the handler
        /// registered with processing turned off.
        /// </summary>
        protected ApActionProcessor(
            IServiceJobContext jobContext, CancellationToken cancellationToken, IHttpClientFactory httpClientFactory, ILogger logger) : base(jobContext, cancellationToken, httpClientFactory, logger)
        {
            //invoices
            var unpostedinvoicesConfig = new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.Invoices?.Enable_add_many ?? false };
            // The action path registered here is the key that routes a queued action to
            // AddManyHandler, so it must match the path callers queue under.
            RegisterHandlerForDataObjectAction<unposted_invoices.add.AddManyHandler>("spectrum/ap/1/unposted_invoices/add_many", unpostedinvoicesConfig);

            var postedinvoicesConfig = new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.Invoices?.Enable_set_hold_flag ?? false };
            RegisterHandlerForDataObjectAction<posted_invoices.set_hold_flag.SetHoldFlagHandler>("spectrum/ap/1/posted_invoices/set_hold_flag", postedinvoicesConfig);

            //subcontract
            var subContractConfig = new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.Subcontract?.Enable_upsert ?? false };
            // Subcontract upsert and phase upsert are gated separately, so either can run without
            // the other.
            RegisterHandlerForDataObjectAction<subcontract.upsert.UpsertSubcontractHandler>("spectrum/ap/1/subcontract/upsert", subContractConfig);

            var subContractPhaseConfig = new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.Subcontract?.Enable_upsert_phase ?? false };
            RegisterHandlerForDataObjectAction<subcontract.upsert_phase.UpsertSubcontractPhaseHandler>("spectrum/ap/1/subcontract/upsert_phase", subContractPhaseConfig);
        }
    }

    public class ApActionProcessorConfig : QueuedActionHandlerServiceConfigV2
    {
        [Title("spectrum/ap/1")]
        public Api ApiConfig { get; set; }

        /// <summary>
        /// Pre-building both sections keeps the property chains in ApActionProcessor from hitting
        /// null on a freshly constructed config.
        /// </summary>
        public ApActionProcessorConfig()
        {
            ApiConfig = new Api
            {                  
                Invoices = new invoices(),
                Subcontract = new Subcontract()
            };
        }

        /// <summary>
        /// The Title attributes label these sections for the service config schema, and each
        /// Description carries the action path its flag controls.
        /// </summary>
        public class Api
        {
            [Title("Invoices")]
            public invoices Invoices { get; set; }

            [Title("Subcontract")]
            public Subcontract Subcontract { get; set; }

        }

        public class invoices
        {
            [Description("spectrum/ap/1/invoices/add_many")]
            public bool Enable_add_many { get; set; }

            [Description("spectrum/ap/1/invoices/set_hold_flag")]

            public bool Enable_set_hold_flag { get; set; }

        }

        public class Subcontract
        {
            [Description("spectrum/ap/1/subcontract/upsert")]
            public bool Enable_upsert { get; set; }

            [Description("spectrum/ap/1/subcontract/upsert_phase")]

            public bool Enable_upsert_phase { get; set; }

        }
    }
}
