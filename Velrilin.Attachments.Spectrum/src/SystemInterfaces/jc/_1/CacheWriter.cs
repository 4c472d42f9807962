/*
 * Registers eight Spectrum job cost data readers, each under a spectrum/jc/1 object path. It also
 * builds one SQLite-backed change detector provider whose per-path key resolvers turn each JSON
 * record into a natural key. The base service asks GetChangeDetector for a detector by the same
 * path string used at registration, so the path literals in the two halves of the constructor must
 * match exactly. Each reader's upload flag comes from JcCacheWriterConfig. The provider is built
 * once in the constructor and then shared by every GetChangeDetector call.
 */
using System.Net.Http;
using System.Threading;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.cost_phase_periods;
using Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.cost_phases;
using Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.cost_types;
using Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.job_phase_summaries;
using Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.job_phases;
using Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.cost_jobs;
using Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.jobs;
using Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.transaction_history;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1
{
    
    /// <summary>
    /// Abstract, holding all reader and key setup; the subclasses shown below add only a
    /// ServiceRunner registration.
    /// </summary>
    public abstract class CacheWriter : CacheWriterServiceWithDiffySupportV2<JcCacheWriterConfig, SpectrumSystemConfig>
    {
        /// <summary>
        /// Assigned as the last step of the constructor and read only by GetChangeDetector;
        /// readonly, so the key rules are fixed after construction.
        /// </summary>
        private readonly DefaultDataObjectSqliteChangeDetectorProviderV2 _changeDetectorProvider;

        protected CacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken) : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            // The null-conditional chain makes a missing ApiConfig or a missing per-object section
            // count as disabled. The reader is still registered; only UploadObject becomes false.
            RegisterDataReader<JobsDataReader>("spectrum/jc/1/jobs", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.JobConfig?.Enable ?? false }, null);
            RegisterDataReader<CostTypesDataReader>("spectrum/jc/1/cost_types", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.CostTypesConfig?.Enable ?? false }, null);
            RegisterDataReader<JcCostJobsDataReader>("spectrum/jc/1/cost_jobs", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.CostJobsConfig?.Enable ?? false }, null);
            RegisterDataReader<JobPhasesDataReader>("spectrum/jc/1/job_phases", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.JobPhaseConfig?.Enable ?? false }, null);
            RegisterDataReader<JobPhaseSummariesDataReader>("spectrum/jc/1/job_phase_summaries", new CacheWriterObjectConfig() { UploadObject = Config?.ApiConfig?.JobPhaseSummaryConfig?.Enable ?? false }, null);
            RegisterDataReader<CostPhasesDataReader>("spectrum/jc/1/cost_phases", new CacheWriterObjectConfig() { UploadObject = Config?.ApiConfig?.CostPhasesConfig?.Enable ?? false }, null);
            // The JcCacheWriterConfig constructor does not create CostPhasePeriodsConfig or
            // TransactionHistoryConfig, so these two lines fall back to false unless the loaded
            // configuration supplies those sections.
            RegisterDataReader<CostPhasePeriodsDataReader>("spectrum/jc/1/cost_phase_periods", new CacheWriterObjectConfig() { UploadObject = Config?.ApiConfig?.CostPhasePeriodsConfig?.Enable ?? false }, null);
            RegisterDataReader<TransactionHistoryDataReader>("spectrum/jc/1/transaction_history", new CacheWriterObjectConfig() { UploadObject = Config?.ApiConfig?.TransactionHistoryConfig?.Enable ?? false }, null);

            // The default resolver keys a record by Company_Code alone. Every path registered
            // above gets its own resolver below, so this default is used only for pointers not
            // listed here.
            var changeDetectorProviderOptions = new DataObjectSqliteChangeDetectorProviderOptionsV2(OrganizationContext)
            {
                DefaultKeyResolver = obj => ("natural", new string[]
                {
                    (((JObject) obj)["Company_Code"]).ToString()
                })
            };
            // Each resolver builds its key from the listed fields, in order. A record lacking any
            // of them yields a null token, and calling ToString on that null throws.
            changeDetectorProviderOptions.ForDataObjectAt("spectrum/jc/1/cost_types").UseKeyResolver(JCCostTypessKeyResolver);
            changeDetectorProviderOptions.ForDataObjectAt("spectrum/jc/1/cost_jobs").UseKeyResolver(JcCostJobsKeyResolver);
            changeDetectorProviderOptions.ForDataObjectAt("spectrum/jc/1/job_phase_summaries").UseKeyResolver(JobPhaseSummaryKeyResolver);
            changeDetectorProviderOptions.ForDataObjectAt("spectrum/jc/1/job_phases").UseKeyResolver(JobPhasesKeyResolver);
            changeDetectorProviderOptions.ForDataObjectAt("spectrum/jc/1/jobs").UseKeyResolver(JobKeyResolver);
            // cost_phases reuses the job_phases resolver, so its rows are keyed by company, job,
            // phase and cost type.
            changeDetectorProviderOptions.ForDataObjectAt("spectrum/jc/1/cost_phases").UseKeyResolver(JobPhasesKeyResolver);
            changeDetectorProviderOptions.ForDataObjectAt("spectrum/jc/1/cost_phase_periods").UseKeyResolver(CostPhasePeriodsKeyResolver);
            changeDetectorProviderOptions.ForDataObjectAt("spectrum/jc/1/transaction_history").UseKeyResolver(TransactionHistoryKeyResolver);
            this._changeDetectorProvider = new DefaultDataObjectSqliteChangeDetectorProviderV2(changeDetectorProviderOptions);
        }

        /// <summary>
        /// Called by the base service with a registered path. It returns the provider's detector
        /// for that path, built with the resolver configured above for it.
        /// </summary>
        protected override ChangeAndDeletionTooling.IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return this._changeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }

        /// <summary>
        /// Two-part key, for example Company_Code "01" with Cost_Type "L" gives ("natural", ["01",
        /// "L"]).
        /// </summary>
        private static (string, string[]) JCCostTypessKeyResolver(object obj)
        {
            var item = (JObject)obj;
            return ("natural", new[] { item["Company_Code"].ToString(), item["Cost_Type"].ToString() });
        }

        /// <summary>
        /// Same company and job number key as JobKeyResolver.
        /// </summary>
        private static (string, string[]) JcCostJobsKeyResolver(object obj)
        {
            var item = (JObject)obj;
            return ("natural", new[] { item["Company_Code"].ToString(), item["Job_Number"].ToString() });
        }
        private static (string, string[]) JobKeyResolver(object obj)
        {
            var item = (JObject)obj;
            return ("natural", new[] { item["Company_Code"].ToString(), item["Job_Number"].ToString() });
        }

        private static (string, string[]) JobPhaseSummaryKeyResolver(object obj)
        {
            var item = (JObject)obj;
            // Three fields. Company "01", job "100" and phase "10" give ("natural", ["01", "100",
            // "10"]).
            return ("natural", new[] { item["Company_Code"].ToString(), item["Job_Number"].ToString(), item["Phase_Code"].ToString() });
        }

        private static (string, string[]) JobPhasesKeyResolver(object obj)
        {
            var item = (JObject)obj;
            return ("natural", new[] { item["Company_Code"].ToString(), item["Job_Number"].ToString(), item["Phase_Code"].ToString(), item["Cost_Type"].ToString() });
        }
        /// <summary>
        /// Six fields. Start_Date and End_Date are part of the key, so the same job, phase and cost
        /// type over two periods produce two distinct keys.
        /// </summary>
        private static (string, string[]) CostPhasePeriodsKeyResolver(object obj)
        {
            var item = (JObject)obj;
            return ("natural", new[] { item["Company_Code"].ToString(), item["Job_Number"].ToString(), item["Phase_Code"].ToString(), item["Cost_Type"].ToString(), item["Start_Date"].ToString(), item["End_Date"].ToString()  });
        }
        /// <summary>
        /// Keyed by transaction date text and type code on top of company, job and phase; Cost_Type
        /// is not part of this key.
        /// </summary>
        private static (string, string[]) TransactionHistoryKeyResolver(object obj)
        {
            var item = (JObject)obj;
            return ("natural", new[] { item["Company_Code"].ToString(), item["Job_Number"].ToString(), item["Phase_Code"].ToString(), item["Tran_Date_Text"].ToString(), item["Tran_Type_Code"].ToString() });
        }
    }
}
