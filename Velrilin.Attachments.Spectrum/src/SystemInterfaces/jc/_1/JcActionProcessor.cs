/*
 * Declares the job-cost queued action processor and its settings. The abstract base constructor
 * registers one handler type per endpoint path, and each registration's ProcessQueuedEvent flag
 * comes from the matching Enable_ switch in JcActionProcessorConfig. The two runner classes derive
 * from it and add nothing, so every endpoint below is available under both runner names. Adding an
 * action means a new path constant, a registration here, and a new bool in the nested config
 * classes whose Description repeats that path.
 */
using System.Net.Http;
using System.Collections.Concurrent;
using System.Threading;
using GnetLogger;
using Autofac;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using PriviNia.Core;
using PriviNia.Core.Plugins.ServiceRunner;
using ChangeAndDeletionTooling;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1
{
    /// <summary>
    /// Typed on the job-cost config and the shared system config; this.Config below is of the first
    /// type, which is why it has ApiConfig.
    /// </summary>
    public abstract class JcActionProcessor : QueuedActionHandlerApiServiceV2<JcActionProcessorConfig, SpectrumSystemConfig>
    {
        /// <summary>
        /// This body runs after the base constructor, so this.Config is whatever the base has set
        /// by then. Every flag uses null-conditional access with a false fallback, so a missing
        /// config or section still registers the action, only with ProcessQueuedEvent off.
        /// </summary>
        protected JcActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken, IHttpClientFactory httpClientFactory, ILogger logger) : base(jobContext, cancellationToken, httpClientFactory, logger)
        {
            // ------------------------------------------------------------------------
            // Add job
            // ------------------------------------------------------------------------
            const string endpointAddJobs = "spectrum/jc/1/jobs/add";
            // The path string must stay identical to the Description on Job.Enable_Add, so the
            // schema shows which action that flag controls.
            RegisterHandlerForDataObjectAction<jobs.add.AddJobsHandler>(endpointAddJobs, new QueuedActionHandlerConfig()
            {
                ProcessQueuedEvent = this.Config?.ApiConfig?.Jobs?.Enable_Add ?? false
            });

            // ------------------------------------------------------------------------
            // Update job
            // ------------------------------------------------------------------------
            
            const string endpointUpdateJobs = "spectrum/jc/1/jobs/update";
            // Gated by Enable_Update, independently of Enable_Add.
            RegisterHandlerForDataObjectAction<jobs.update.UpdateJobsHandler>(endpointUpdateJobs, new QueuedActionHandlerConfig()
            {
                ProcessQueuedEvent = this.Config?.ApiConfig?.Jobs?.Enable_Update ?? false
            });



            // ------------------------------------------------------------------------
            // Upsert job phase
            // ------------------------------------------------------------------------
            const string endpointUpsertJobPhase = "spectrum/jc/1/job_phases/upsert";
            // Job phases carry three separate switches in JobPhase; this one, Enable_Upsert, gates
            // the upsert handler.
            RegisterHandlerForDataObjectAction<job_phases.upsert.UpsertJobPhaseHandler>(endpointUpsertJobPhase, new QueuedActionHandlerConfig()
            {
                ProcessQueuedEvent = this.Config?.ApiConfig?.JobPhases?.Enable_Upsert ?? false
            });

            const string endpointRefreshCacheJobPhases = "spectrum/jc/1/job_phases/refresh_cache";
            // Single job-phase cache refresh. The same handler type is reused by refresh_many
            // below, so changes to it affect both endpoints.
            RegisterHandlerForDataObjectAction<job_phases.refresh_cache.RefreshCacheJobPhasesHandler>(endpointRefreshCacheJobPhases, new QueuedActionHandlerConfig()
            {
                ProcessQueuedEvent = this.Config?.ApiConfig?.JobPhases?.Enable_RefreshCache ?? false
            });

            // ------------------------------------------------------------------------
            // Refresh many job phases
            // ------------------------------------------------------------------------
            const string endpointRefreshManyJobPhases = "spectrum/jc/1/job_phases/refresh_many";
            // Wraps RefreshCacheJobPhasesHandler in Shared.ManyActionHandler under its own path.
            // It is gated by Enable_RefreshMany rather than Enable_RefreshCache, so the two
            // endpoints can be switched on independently.
            RegisterHandlerForDataObjectAction<Shared.ManyActionHandler<job_phases.refresh_cache.RefreshCacheJobPhasesHandler>>(endpointRefreshManyJobPhases, new QueuedActionHandlerConfig()
            {
                ProcessQueuedEvent = this.Config?.ApiConfig?.JobPhases?.Enable_RefreshMany ?? false
            });

            // ------------------------------------------------------------------------
            // Transaction History
            // ------------------------------------------------------------------------
            const string endpointTxHistRefreshCache = "spectrum/jc/1/transaction_history/refresh_cache";
            // The config constructor does not create a TransactionHistory section, so unless the
            // loaded settings supply one, this flag resolves to false.
            RegisterHandlerForDataObjectAction<transaction_history.refresh_cache.RefreshCacheTransactionHistoryHandler
            >(endpointTxHistRefreshCache, new QueuedActionHandlerConfig()
            {
                ProcessQueuedEvent = this.Config?.ApiConfig?.TransactionHistory?.Enable_RefreshCache ?? false
            });

            // ------------------------------------------------------------------------
            // Cost Phase Periods
            // ------------------------------------------------------------------------
            const string endpointCostPhasePeriodsRefreshCache = "spectrum/jc/1/cost_phase_periods/refresh_cache";
            // Like TransactionHistory, CostPhasePeriods has no default instance; a null section
            // gives false here.
            RegisterHandlerForDataObjectAction<cost_phase_periods.refresh_cache.RefreshCacheCostPhasePeriodsHandler
            >(endpointCostPhasePeriodsRefreshCache, new QueuedActionHandlerConfig()
            {
                ProcessQueuedEvent = this.Config?.ApiConfig?.CostPhasePeriods?.Enable_RefreshCache ?? false
            });
        }
    }

    
    /// <summary>
    /// Holds the on/off switches read by JcActionProcessor. The Title and Description attributes
    /// label each switch in the service config schema.
    /// </summary>
    public class JcActionProcessorConfig : QueuedActionHandlerServiceConfigV2
    {
        public JcActionProcessorConfig()
        {

            // Only Jobs and JobPhases get default instances, and their bools start false.
            // TransactionHistory and CostPhasePeriods stay null until settings fill them in.
            this.ApiConfig = new Api()
            {
                Jobs = new Job(),
                JobPhases = new JobPhase()
            };
        }

        [PriviNia.Core.ServiceConfigSchema.Attributes.Title("spectrum/jc/1")]
        public Api ApiConfig { get; set; }


        public class Api
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Jobs")]
            public Job Jobs { get; set; }
            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("JobPhases")]
            public JobPhase JobPhases { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("TransactionHistory")]
            public TransactionHistory TransactionHistory { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("CostPhasePeriods")]
            public CostPhasePeriods CostPhasePeriods { get; set; }
        }

        /// <summary>
        /// Each bool in these nested classes gates one registration in JcActionProcessor, and its
        /// Description is that action's endpoint path.
        /// </summary>
        public class Job
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("spectrum/jc/1/jobs/add")]
            public bool Enable_Add { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("spectrum/jc/1/jobs/update")]
            public bool Enable_Update { get; set; }
        }

        public class JobPhase
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("spectrum/jc/1/job_phases/upsert")]
            public bool Enable_Upsert { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("spectrum/jc/1/job_phases/refresh_cache")]
            public bool Enable_RefreshCache { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("spectrum/jc/1/job_phases/refresh_many")]
            public bool Enable_RefreshMany { get; set; }
        }

        public class TransactionHistory
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("spectrum/jc/1/transaction_history/refresh_cache")]
            public bool Enable_RefreshCache { get; set; }
        }

        public class CostPhasePeriods
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("spectrum/jc/1/cost_phase_periods/refresh_cache")]
            public bool Enable_RefreshCache { get; set; }
        }




    }
}
