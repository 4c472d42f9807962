/*
 * Registers the jc/1 queued actions with their handler types: job add and update, job phase
 * upsert, refresh_cache and refresh_many, and transaction history and cost phase periods
 * refresh_cache. Each action is switched on by its own flag under ApiConfig. The shared
 * constructor does all of the registration, so the two concrete runners behave the same and differ
 * only in the name they are listed under. Each pointer string is the key a queued action must
 * carry to reach its handler.
 */
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.job_phases.refresh_cache;
using Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.jobs.add;
using Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.jobs.update;
using System.Net.Http;
using System.Threading;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using Velrilin.Attachments.Spectrum.Shared;
using GnetLogger;
using Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.job_phases.upsert;
using Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.transaction_history.refresh_cache;
using Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.cost_phase_periods.refresh_cache;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1
{
    /// <summary>
    /// Because this class is abstract, it runs through the two subclasses below, which pass every
    /// constructor argument straight through.
    /// </summary>
    public abstract class JcActionProcessor : QueuedActionHandlerApiServiceV2<JcActionProcessorConfig, SpectrumSystemConfig>
    {
        protected JcActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken, IHttpClientFactory httpClientFactory, ILogger logger) : base(jobContext, cancellationToken, httpClientFactory, logger)
        {
            // Each flag is read through ?. and ?? false, so a missing ApiConfig, section or flag
            // still registers the handler, but with ProcessQueuedEvent false.
            const string joadAddObjectPointer = "spectrum/jc/1/jobs/add";
            RegisterHandlerForDataObjectAction<AddJobsHandler>(joadAddObjectPointer, new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.Jobs?.Enable_Add ?? false
            });

            const string joadUpdateObjectPointer = "spectrum/jc/1/jobs/update";
            RegisterHandlerForDataObjectAction<UpdateJobsHandler>(joadUpdateObjectPointer, new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.Jobs?.Enable_Update ?? false
            });
            
            // Upsert uses the JobPhases section, which it shares with the two refresh actions
            // below, but it has a separate flag.
            const string jobPhasesUpsert = "spectrum/jc/1/job_phases/upsert";
            RegisterHandlerForDataObjectAction<UpsertJobPhaseHandler>(jobPhasesUpsert, new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.JobPhases?.Enable_Upsert ?? false
            });
            
            const string jobPhasesRefreshCacheObjectPointer = "spectrum/jc/1/job_phases/refresh_cache";
            RegisterHandlerForDataObjectAction<RefreshCacheJobPhasesHandler>(jobPhasesRefreshCacheObjectPointer, new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.JobPhases?.Enable_RefreshCache ?? false
            });

            // refresh_many wraps the same RefreshCacheJobPhasesHandler in ManyActionHandler and
            // has its own flag, so enabling job phase refresh_cache does not enable refresh_many,
            // and the reverse.
            const string jobPhasesRefreshManyObjectPointer = "spectrum/jc/1/job_phases/refresh_many";
            RegisterHandlerForDataObjectAction<ManyActionHandler<RefreshCacheJobPhasesHandler>>(jobPhasesRefreshManyObjectPointer, new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.JobPhases?.Enable_RefreshMany ?? false
            });

            //Transaction History
            const string transactionsHistoryRefreshCacheObjectPointer = "spectrum/jc/1/transaction_history/refresh_cache";
            // Transaction history and cost phase periods each have their own config section, and
            // both default to off like the other actions.
            RegisterHandlerForDataObjectAction<RefreshCacheTransactionHistoryHandler>(transactionsHistoryRefreshCacheObjectPointer, new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.TransactionHistory?.Enable_RefreshCache ?? false
            });

            //Cost Phase Periods
            const string costPhasePeriodsRefreshCacheObjectPointer = "spectrum/jc/1/cost_phase_periods/refresh_cache";
            RegisterHandlerForDataObjectAction<RefreshCacheCostPhasePeriodsHandler>(costPhasePeriodsRefreshCacheObjectPointer, new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.CostPhasePeriods?.Enable_RefreshCache ?? false
            });
        }
    }

    /// <summary>
    /// The quoted runner name is the only difference from the connector-app runner; the
    /// configuration types and handlers are the same.
    /// </summary>
    [ServiceRunner("spectrum/jc/1 Action Processor", typeof(JcActionProcessorConfig), typeof(SpectrumSystemConfig))]
    public class CloudServiceActionProcessor : JcActionProcessor
    {
        public CloudServiceActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken, IHttpClientFactory httpClientFactory, ILogger logger) : base(jobContext, cancellationToken, httpClientFactory, logger)
        {
        }
    }

    /// <summary>
    /// Identical to CloudServiceActionProcessor apart from the runner name.
    /// </summary>
    [ServiceRunner("spectrum/jc/1 Action Processor - Connector App", typeof(JcActionProcessorConfig), typeof(SpectrumSystemConfig))]
    public class ConnectorAppActionProcessor : JcActionProcessor
    {
        public ConnectorAppActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken, IHttpClientFactory httpClientFactory, ILogger logger) : base(jobContext, cancellationToken, httpClientFactory, logger)
        {
        }
    }
}
