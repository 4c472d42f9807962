/*
 * Cache-writer service for vista/pc/2 that registers one data reader, PotentialProjectsDataReader,
 * under the potential_projects pointer. The base class receives the job context, HTTP client
 * factory, logger and cancellation token. The constructor then reads the base's Config to decide
 * whether that object is uploaded. Change detection for each pointer is handed to an injected
 * provider.
 */
using Velrilin.Attachments.Vista.CacheWriter;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.Plugins.ServiceRunner;
using System.Net.Http;
using System.Threading;
using PriviNia.Core.SystemInterface;
using ChangeAndDeletionTooling;

namespace Velrilin.Attachments.Vista.pc.v2 {
    [ServiceRunner(ServiceRunnerName, typeof(CacheWriterConfig), typeof(Velrilin.Attachments.Vista.ConfigModels.ViewpointSystemConfig))]
    public class CacheWriter : CacheWriterServiceWithDiffySupportV2<CacheWriterConfig, Velrilin.Attachments.Vista.ConfigModels.ViewpointSystemConfig> {
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;
        internal const string ServiceRunnerName = "vista/pc/2 Cache Writer";

        public CacheWriter(IServiceJobContext jobContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IHttpClientFactory httpClientFactory, GnetLogger.ILogger logger, CancellationToken cancellationToken) : base(jobContext, httpClientFactory, logger, cancellationToken) {
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;

            // Same text as Constants.potential_projects.ObjectCacheEndpoint.
            string pointer = "vista/pc/2/potential_projects";
            // If Config or any nested section is null, the chain yields false, so the reader is
            // still registered but with UploadObject false.
            var endpointConfig = new CacheWriterObjectConfig {
                UploadObject = (base.Config?.ApiConfig?.potential_projects?.Enable ?? false),
            };
            base.RegisterDataReader<potential_projects.PotentialProjectsDataReader>(pointer, endpointConfig);
        }

        /// <summary>
        /// Overrides the base hook and returns whatever detector the provider gives for the
        /// pointer.
        /// </summary>
        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer) {
            return _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }
    }
}
