/*
 * Configuration for the jc cache writer. It holds one Enable flag per cached object, which
 * CacheWriter reads to set that reader's UploadObject, plus Filter_To_Active_Jobs flags for three
 * readers. Each Description names the Spectrum source tables and the target object path.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1
{
    public class JcCacheWriterConfig : ConfigBase
    {
        /// <summary>
        /// Six of the eight sections are created here. CostPhasePeriodsConfig and
        /// TransactionHistoryConfig are left null, which CacheWriter treats as disabled through its
        /// null-conditional fallback unless the loaded configuration fills them in.
        /// </summary>
        public JcCacheWriterConfig()
        {
            ApiConfig = new Api()
            {
                CostTypesConfig = new CostTypesConfig(),
                CostJobsConfig = new CostJobsConfig(),
                JobPhaseConfig = new JobPhaseConfig(),
                JobPhaseSummaryConfig = new JobPhaseSummaryConfig(),
                JobConfig = new JobConfig(),
                CostPhasesConfig = new CostPhasesConfig()
            };
        }
        

        [Title("spectrum/jc/1")]
        public Api ApiConfig { get; set; }
    }

    /// <summary>
    /// Declared at namespace level, unlike the nested Api in JcActionProcessorConfig. These
    /// property names are the ones CacheWriter reads.
    /// </summary>
    public class Api
    {
        [Title("Cost Types")]
        public CostTypesConfig CostTypesConfig { get; set; }
        [Title("Cost Jobs")]
        public CostJobsConfig CostJobsConfig { get; set; }
        [Title("Job Phase Summaries")]
        public JobPhaseSummaryConfig JobPhaseSummaryConfig { get; set; }
        [Title("Job Phases")]
        public JobPhaseConfig JobPhaseConfig { get; set; }
        [Title("Jobs")]
        public JobConfig JobConfig { get; set; }
        [Title("CostPhases")]
        public CostPhasesConfig CostPhasesConfig { get; set; }
        [Title("Cost Phase Periods")]
        public CostPhasePeriodsConfig CostPhasePeriodsConfig { get; set; }
        [Title("Transaction History")]
        public TransactionHistoryConfig TransactionHistoryConfig { get; set; }
    }

    /// <summary>
    /// Every Enable flag is a plain bool, so each object stays off until configuration sets it to
    /// true.
    /// </summary>
    public class CostTypesConfig
    {
        [Description("JC_COST_TYPE_MASTER_MC -> spectrum/jc/1/cost_types")]
        public bool Enable { get; set; }
    }

    public class CostJobsConfig
    {
        [Description("JC_JOB_MASTER_TOTAL_V_MC -> spectrum/jc/1/cost_jobs")]
        public bool Enable { get; set; }
    }


    /// <summary>
    /// Filter_To_Active_Jobs is read by JobPhaseSummariesDataReader. When true, the reader joins
    /// the job master and keeps only status A jobs, and the company's MinimumJobId is then not
    /// applied.
    /// </summary>
    public class JobPhaseSummaryConfig
    {
        [Description("JC_PHASE_SUMMARY_MC -> spectrum/jc/1/job_phase_summaries")]
        public bool Enable { get; set; }
        
        [Description("JC_PHASE_SUMMARY_MC -> spectrum/jc/1/job_phase_summaries where Job is status A")]
        public bool Filter_To_Active_Jobs { get; set; }
    }

    public class JobPhaseConfig
    {
        [Description("JC_PHASE_MASTER_MC, JC_JOB_USER_FIELDS_DET_MC, PA_USER_FIELDS_SETUP_U_MC  -> spectrum/jc/1/job_phases")]
        public bool Enable { get; set; }
        
        [Description("JC_PHASE_MASTER_MC, JC_JOB_USER_FIELDS_DET_MC, PA_USER_FIELDS_SETUP_U_MC  -> spectrum/jc/1/job_phases where Job is status A")]
        public bool Filter_To_Active_Jobs { get; set; }
    }

    public class JobConfig
    {
        [Description("JC_JOB_MASTER_MC, JC_JOB_USER_FIELDS_DET_MC, PA_USER_FIELDS_SETUP_U_MC -> spectrum/jc/1/jobs")]
        public bool Enable { get; set; }
        
        [Description("JC_JOB_MASTER_MC, JC_JOB_USER_FIELDS_DET_MC, PA_USER_FIELDS_SETUP_U_MC -> spectrum/jc/1/jobs where status is A")]
        public bool Filter_To_Active_Jobs { get; set; }
    }

    public class CostPhasesConfig
    {
        [Description("JC_PHASE_MASTER_TOTAL1_MC -> spectrum/jc/1/cost_phases")]
        public bool Enable { get; set; }
    }
    public class CostPhasePeriodsConfig
    {
        [Description("JC_PHASE_COST_HOURS_VELTEVEX_MC -> spectrum/jc/1/cost_phase_period")]
        public bool Enable { get; set; }
    }

    public class TransactionHistoryConfig
    {
        [Description("JC_TRANSACTION_HISTORY_MC -> spectrum/jc/1/transaction_history")]
        public bool Enable { get; set; }
    }
    
}
