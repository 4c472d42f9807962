/*
 * Runs as the "vista/hr/2 Cache Writer" service and registers eleven HR data readers with its base
 * class, each under its own object path such as vista/hr/2/resources. The constructor first hands
 * the job context, HTTP client factory, logger and cancellation token to the base, then registers
 * each reader with an UploadObject flag taken from the matching Enable switch in
 * CacheWriterConfig. Change detection for a given object path is left to the injected provider
 * through GetChangeDetector.
 */
using Autofac;
using ChangeAndDeletionTooling;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Polly;
using Velrilin.Attachments.JsonUtilities;
using System.Net.Http;
using System.Threading;

namespace Velrilin.Attachments.Vista.hr.v2
{
    /// <summary>
    /// The attribute binds the service name to CacheWriterConfig as the service settings and
    /// ViewpointSystemConfig as the system settings.
    /// </summary>
    [ServiceRunner("vista/hr/2 Cache Writer", typeof(CacheWriterConfig), typeof(ConfigModels.ViewpointSystemConfig))]
    public class CacheWriter : CacheWriterServiceWithDiffySupportV2<CacheWriterConfig, ConfigModels.ViewpointSystemConfig>
    {
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;

        /// <summary>
        /// Holds the same text as the ServiceRunner attribute above, so a rename has to change
        /// both.
        /// </summary>
        internal const string ServiceRunnerName = "vista/hr/2 Cache Writer";

        public CacheWriter(
            IServiceJobContext jobContext,
            IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
            IHttpClientFactory httpClientFactory,
            ILogger logger,
            CancellationToken cancellationToken) : base(
                jobContext,
                httpClientFactory,
                logger,
                cancellationToken
            )
        {
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;
			
			// Config is read only after the base constructor has run. If Config, ApiConfig or the
			// section is null, the ?? false makes UploadObject false, but the reader is still
			// registered. For example, ResourceScheduling.Enable = true gives UploadObject = true.
			RegisterDataReader<resource_schedule.HrResourceScheduleDataReader>(
				"vista/hr/2/resource_scheduling",
				new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.ResourceScheduling?.Enable ?? false });			

            RegisterDataReader<resource_master.DataReader>(
				"vista/hr/2/resources",
				new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.ResourceMaster?.Enable ?? false });

            RegisterDataReader<resource_dependents.DataReader>(
				"vista/hr/2/resource_dependents",
				new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.ResourceDependents?.Enable ?? false });

            RegisterDataReader<resource_skills.DataReader>(
				"vista/hr/2/resource_skills",
				new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.ResourceSkills?.Enable ?? false });

            RegisterDataReader<resource_training.DataReader>(
				"vista/hr/2/resource_training",
				new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.ResourceTraining?.Enable ?? false });

            RegisterDataReader<benefit_codes.BenefitCodesDataReader>(
				"vista/hr/2/benefit_codes",
				new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.BenefitCodes?.Enable ?? false });

            RegisterDataReader<resource_benefits.ResourceBenefitsDataReader>(
				"vista/hr/2/resource_benefits",
				new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.ResourceBenefits?.Enable ?? false });
            
            // Every registration follows the same pattern: a reader type, an object path, and the
            // Enable switch of the matching section in CacheWriterConfig.
            RegisterDataReader<codes.CodesDataReader>(
				"vista/hr/2/codes",
				new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.Codes?.Enable ?? false }); 

            RegisterDataReader<resource_slry_histry.ResourceSlryHistryDataReader>(
				"vista/hr/2/resource_slry_histry",
				new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.ResourceSlryHistry?.Enable ?? false });  

			RegisterDataReader<position_codes.HrPositionCodesDataReader>(
				"vista/hr/2/position_codes",
				new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.PositionCodes?.Enable ?? false });

            RegisterDataReader<resource_emp_history.ResourceEmpHistoryDataReader>(
				"vista/hr/2/resource_emp_history",
				new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.ResourceEmpHistory?.Enable ?? false });  
        }

        /// <summary>
        /// Receives an object path such as vista/hr/2/resource_skills and returns whatever the
        /// provider injected in the constructor supplies for that path.
        /// </summary>
        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return this._dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }
    }
}
