/*
 * Runs the general-ledger cache writer. Its constructor registers one data reader,
 * AccountDataReader, for the accounts data object and turns that object's upload on or off from
 * the job configuration. Change detection for each data object is handed to an injected provider.
 * The reading, diffing and uploading are driven by the base class.
 */
using System.Net.Http;
using System.Threading;
using Autofac;
using PriviNia.Core;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using GnetLogger;
using ChangeAndDeletionTooling;
using Velrilin.Attachments.Foundation.SystemInterface.gl.v1.accounts;

namespace Velrilin.Attachments.Foundation.SystemInterface.gl.v1
{
    /// <summary>
    /// The service name here is a separate literal that equals
    /// GlConstants.CACHE_WRITER_SERVICE_NAME, so editing one does not update the other.
    /// </summary>
    [ServiceRunner("foundation/gl/1 Cache Writer",
        typeof(GlCacheWriterConfig),
        typeof(FoundationSystemConfig))]
    public class GlCacheWriter : CacheWriterServiceWithDiffySupportV2<GlCacheWriterConfig, FoundationSystemConfig>
    {
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;

        public GlCacheWriter(
            IServiceJobContext jobContext,
            IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
            IHttpClientFactory httpClientFactory,
            ILogger logger,
            CancellationToken cancellationToken)
            : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;

            RegisterDataReader<AccountDataReader>(
                fullyQualifiedDataObjectPath: GlConstants.AccountDataObject,
                config: new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.CacheWriterServiceConfig?.Accounts?.Enable ?? false
                },
                instanceResolver: null);
        }
        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            // Delegates straight to the injected provider, keyed by the data object pointer that
            // the base class passes in.
            return _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }
    }
}
