using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;
using ChangeAndDeletionTooling;
using System.Threading;
using System.Net.Http;
using GnetLogger;

namespace Velrilin.Attachments.Vista.TemplateClasses
{
    [ServiceRunner(ServiceRunnerName, typeof(CacheWriterConfig), typeof(ViewpointSystemConfig))]
    public class CacheWriter : CacheWriterServiceWithDiffySupportV2<CacheWriterConfig, ViewpointSystemConfig>
    {
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;
        internal const string ServiceRunnerName = "<TODOpartnerurlpart>/<TODOsiurlpart>/<TODOversion> Cache Writer";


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
            // Replace the reader type, object path and config section together; the path must
            // match the endpoint the cache expects.
            RegisterDataReader<TODOobject.DataReader>("<TODOpartnerurlpart>/<TODOsiurlpart>/<TODOversion>/<TODOobject>", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.TODOobject?.Enable == true });
        }

     

        /// <summary>
        /// Same per-pointer detector lookup as the real writers; copies should keep this override
        /// so deletions can be detected.
        /// </summary>
        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }
    }
}
