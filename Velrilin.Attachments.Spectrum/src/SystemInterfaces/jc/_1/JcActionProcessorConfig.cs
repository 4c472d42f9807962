/*
 * Configuration schema for the queued jc action processor: each boolean flag switches on the
 * action path named in its Description.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;


namespace Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1
{
    public class JcActionProcessorConfig : QueuedActionHandlerServiceConfigV2
    {
        /// <summary>
        /// Only Jobs and JobPhases are created here. TransactionHistory and CostPhasePeriods stay
        /// null unless the loaded configuration provides them, so reading their flags without a
        /// null check fails when they are absent.
        /// </summary>
        public JcActionProcessorConfig()
        {
            ApiConfig = new Api()
            {
                Jobs = new Job(),
                JobPhases = new JobPhase()
            };
        }

        [PriviNia.Core.ServiceConfigSchema.Attributes.Title("spectrum/jc/1")]
        public Api ApiConfig { get; set; }
        
        /// <summary>
        /// Each nested group gets a Title in the schema, and each flag inside it carries the action
        /// path it controls as its Description.
        /// </summary>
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
        public class Job
        {
            [Description("spectrum/jc/1/jobs/add")]
            public bool Enable_Add { get; set; }
            [Description("spectrum/jc/1/jobs/update")]
            public bool Enable_Update { get; set; }
        }
		
        /// <summary>
        /// Three independent flags, one for each job_phases action path. Like all the flags here,
        /// each defaults to false.
        /// </summary>
        public class JobPhase
        {
            [Description("spectrum/jc/1/job_phases/upsert")]
            public bool Enable_Upsert { get; set; }
            [Description("spectrum/jc/1/job_phases/refresh_cache")]
            public bool Enable_RefreshCache { get; set; }
            [Description("spectrum/jc/1/job_phases/refresh_many")]
            public bool Enable_RefreshMany { get; set; }
        }

        public class TransactionHistory
        {
            [Description("spectrum/jc/1/transaction_history/refresh_cache")]
            public bool Enable_RefreshCache { get; set; }
        }

        public class CostPhasePeriods
        {
            [Description("spectrum/jc/1/cost_phase_periods/refresh_cache")]
            public bool Enable_RefreshCache { get; set; }
        }
        
    }
}
