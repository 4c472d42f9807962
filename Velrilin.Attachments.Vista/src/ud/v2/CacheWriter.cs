/*
 * Cache writer service for vista/ud/2 that uploads user-defined table definitions. The constructor
 * hands the job context, HTTP client factory, logger and cancellation token to the base. It then
 * registers the ud_tables DataReader under the vista/ud/2/ud_tables path. The GetChangeDetector
 * override forwards each data object pointer to the injected provider.
 */
using System.Threading;
using Autofac;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ud.v2.ud_tables;
using ChangeAndDeletionTooling;
using System.Net.Http;

namespace Velrilin.Attachments.Vista.ud.v2
{
    [ServiceRunner(ServiceRunnerName, typeof(CacheWriterConfig), typeof(ViewpointSystemConfig))]
    public class CacheWriter : CacheWriterServiceWithDiffySupportV2<CacheWriterConfig, ViewpointSystemConfig>
    {
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;
        internal const string ServiceRunnerName = "vista/ud/2 Cache Writer";

        public CacheWriter(
            IServiceJobContext jobContext, 
            IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
            IHttpClientFactory httpClientFactory,
            ILogger logger,
            CancellationToken cancellationToken) : base(jobContext, httpClientFactory,
            logger,
            cancellationToken
        )
        {
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;
            // Upload is on only when the ud_tables section is present and Enable is true.
            // DataReader here resolves to the ud_tables reader imported above, not to the
            // ud_table_data one.
            RegisterDataReader<DataReader>("vista/ud/2/ud_tables", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.ud_tables?.Enable == true });
            
        }
        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }

    }
}
