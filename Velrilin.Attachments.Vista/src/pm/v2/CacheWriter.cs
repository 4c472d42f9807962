/*
 * Sets up a cache-writing service that registers one data reader per vista/pm/2 data object path
 * and hands out change detectors for its diff support. Each registration carries an UploadObject
 * flag read from CacheWriterConfig, which falls back to false when the config or its section is
 * null. Change detection is delegated to the injected provider, keyed by the pointer given to
 * GetChangeDetector.
 */
using ChangeAndDeletionTooling;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using System.Net.Http;
using GnetLogger;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.pm.v2.imp_est_materials;
using Velrilin.Attachments.Vista.pm.v2.subcontract;
using System.Threading;

namespace Velrilin.Attachments.Vista.pm.v2
{
    [ServiceRunner(ServiceRunnerName, typeof(CacheWriterConfig), typeof(ViewpointSystemConfig))]
    public class CacheWriter
        : CacheWriterServiceWithDiffySupportV2<CacheWriterConfig, ViewpointSystemConfig>
    {
        /// <summary>
        /// This is the source of change detectors. It is stored by the constructor and read only in
        /// GetChangeDetector.
        /// </summary>
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;
        /// <summary>
        /// It is declared const so it can serve as the ServiceRunner attribute argument above.
        /// </summary>
        internal const string ServiceRunnerName = "vista/pm/2 Cache Writer";

        public CacheWriter(IServiceJobContext jobContext, 
           IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
            IHttpClientFactory httpClientFactory,
            ILogger logger,
            CancellationToken cancellationToken)
            :base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;

            {
                // As in ActionProcessor, each block scopes its own path and readerConfig. A null
                // Config, ApiConfig or section leaves UploadObject false.
                const string path = "vista/pm/2/appd_change_orders";
                var readerConfig = new CacheWriterObjectConfig
                {
                    UploadObject = (Config?.ApiConfig?.appd_change_orders?.Enable ?? false),
                };
                RegisterDataReader<appd_change_orders.DataReader>(path, readerConfig);
            }
            {
                const string path = "vista/pm/2/company_parameters";
                var readerConfig = new CacheWriterObjectConfig
                {
                    UploadObject = (Config?.ApiConfig?.company_parameters?.Enable ?? false),
                };
                RegisterDataReader<company_parameters.DataReader>(path, readerConfig);
            }
            {
                const string path = "vista/pm/2/doc_types";
                var readerConfig = new CacheWriterObjectConfig
                {
                    UploadObject = (Config?.ApiConfig?.doc_types?.Enable ?? false),
                };
                RegisterDataReader<doc_types.DataReader>(path, readerConfig);
            }
            {
                const string path = "vista/pm/2/pend_change_orders";
                var readerConfig = new CacheWriterObjectConfig
                {
                    UploadObject = (Config?.ApiConfig?.pend_change_orders?.Enable ?? false),
                };
                RegisterDataReader<pend_change_orders.DataReader>(path, readerConfig);
            }
            {
                const string path = "vista/pm/2/status_codes";
                var readerConfig = new CacheWriterObjectConfig
                {
                    UploadObject = (Config?.ApiConfig?.status_codes?.Enable ?? false),
                };
                RegisterDataReader<status_codes.DataReader>(path, readerConfig);
            }
            {
                // The subcontracts and imp_est_materials readers are referred to by their type
                // names, imported through the using directives at the top, not as DataReader
                // inside a path-named namespace.
                const string path = "vista/pm/2/subcontracts";
                var readerConfig = new CacheWriterObjectConfig()
                {
                    UploadObject = (Config?.ApiConfig?.subcontracts?.Enable ?? false),
                };
                RegisterDataReader<SubContractsDataReader>(path, readerConfig);
            }


            {
                const string path = "vista/pm/2/imp_est_materials";
                var readerConfig = new CacheWriterObjectConfig()
                {
                    UploadObject = (Config?.ApiConfig?.imp_est_materials?.Enable ?? false),
                };
                RegisterDataReader<ImportEstimateMaterialsDataReader>(path, readerConfig);
            }

        }

        /// <summary>
        /// Returns whatever detector the provider gives for this pointer, with no caching or null
        /// check here.
        /// </summary>
        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }
    }
}
