/*
 * Cache writer service for the job-cost data objects. Its constructor registers seven data
 * readers, each keyed by a data object pointer from JcConstants, and turns uploading on per object
 * from the matching Enable switch in the service config. When the base class asks
 * GetChangeDetector for a pointer, the call is handed to the injected provider. The attribute ties
 * the service name to its service and system config types.
 */
using ChangeAndDeletionTooling;
using Velrilin.Attachments.Foundation.SystemInterface.jc.v1.cost_classes;
using Velrilin.Attachments.Foundation.SystemInterface.jc.v1.cost_codes;
using Velrilin.Attachments.Foundation.SystemInterface.jc.v1.job_cost_classes;
using Velrilin.Attachments.Foundation.SystemInterface.jc.v1.job_cost_codes;
using Velrilin.Attachments.Foundation.SystemInterface.jc.v1.job_phases;
using Velrilin.Attachments.Foundation.SystemInterface.jc.v1.jobs;
using Velrilin.Attachments.Foundation.SystemInterface.jc.v1.phases;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using System.Net.Http;
using System.Threading;
using static Velrilin.Attachments.Foundation.SystemInterface.jc.v1.JcConstants;

namespace Velrilin.Attachments.Foundation.SystemInterface.jc.v1 {

  /// <summary>
  /// The name string equals JcConstants.CACHE_WRITER_SERVICE_NAME, and the two config types match
  /// the generic arguments of the base class.
  /// </summary>
  [PriviNia.Core.Plugins.ServiceRunner.ServiceRunner(
      "foundation/jc/1 Cache Writer",
      typeof(JcCacheWriterConfig),
      typeof(FoundationSystemConfig))]
  public class JcCacheWriter : CacheWriterServiceWithDiffySupportV2<JcCacheWriterConfig, FoundationSystemConfig>
  {
    /// <summary>
    /// Set once in the constructor and read only by GetChangeDetector.
    /// </summary>
    private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;

    public JcCacheWriter(
      IServiceJobContext jobContext,
      IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider ,
      IHttpClientFactory httpClientFactory,
      ILogger logger,
      CancellationToken cancellationToken)
      : base(jobContext, httpClientFactory, logger, cancellationToken) {

      _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;

      // Config is read here, after the base constructor has run. If Config,
      // CacheWriterServiceConfig or the object's switch class is null, the `?? false` still
      // registers the reader, with UploadObject set to false.
      RegisterDataReader<JobsDataReader>(
        JobsDataObject,
        new CacheWriterObjectConfig {
          UploadObject = Config?.CacheWriterServiceConfig?.Jobs?.Enable ?? false
        }
      );

      RegisterDataReader<CostClassDataReader>(
        CostClassDataObject,
        new CacheWriterObjectConfig {
          UploadObject = Config?.CacheWriterServiceConfig?.CostClasses?.Enable ?? false
        }
      );

      RegisterDataReader<CostCodesDataReader>(
        CostCodesDataObject,
        new CacheWriterObjectConfig {
          UploadObject = Config?.CacheWriterServiceConfig?.CostCodes?.Enable ?? false
        }
      );

      RegisterDataReader<JobCostCodesDataReader>(
        JobCostCodesDataObject,
        new CacheWriterObjectConfig {
          UploadObject = Config?.CacheWriterServiceConfig?.JobCostCodes?.Enable ?? false
        }
      );

      // The job_cost_classes pointer takes its switch from JobCostClasses, whose description names
      // job_budgets as the source.
      RegisterDataReader<JobCostClassesDataReader>(
        JobCostClassesDataObject,
        new CacheWriterObjectConfig {
          UploadObject = Config?.CacheWriterServiceConfig?.JobCostClasses?.Enable ?? false
        }
      );

      RegisterDataReader<JobPhasesDataReader>(
        JobPhasesDataObject,
        new CacheWriterObjectConfig {
          UploadObject = Config?.CacheWriterServiceConfig?.JobPhases?.Enable ?? false
        }
      );

      RegisterDataReader<PhasesDataReader>(
        PhasesDataObject,
        new CacheWriterObjectConfig {
          UploadObject = Config?.CacheWriterServiceConfig?.Phases?.Enable ?? false
        }
      );
    }

    /// <summary>
    /// Returns whatever detector the provider gives for the pointer, with no caching or null check
    /// here; the pointers passed in are the ones registered above.
    /// </summary>
    protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer) {
       return _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
    }
  }
}
