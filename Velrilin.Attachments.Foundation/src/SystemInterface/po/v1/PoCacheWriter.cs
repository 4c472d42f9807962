/*
 * Cache writer service that registers three data readers, for pending POs, PO headers and PO
 * items, each under its PoConstants data-object path. Uploading for each one is switched by its
 * own config flag. Change detection per data object comes from the injected provider. For this
 * service name, the startup registers a SQLite detector keyed on row_unique_id.
 */
using Autofac;
using ChangeAndDeletionTooling;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Foundation.SystemInterface.po.v1.po_headers;
using Velrilin.Attachments.Foundation.SystemInterface.po.v1.po_items;
using Velrilin.Attachments.Foundation.SystemInterface.po.v1.pending_pos;
using GnetLogger;
using Newtonsoft.Json.Linq;
using System.Threading;
using System.Net.Http;

namespace Velrilin.Attachments.Foundation.SystemInterface.po.v1
{
    [ServiceRunner("foundation/po/1 Cache Writer", typeof(PoCacheWriterConfig), typeof(FoundationSystemConfig))]
    public class PoCacheWriter : CacheWriterServiceWithDiffySupportV2<PoCacheWriterConfig, FoundationSystemConfig>
    {
        /// <summary>
        /// Kept only to answer GetChangeDetector for each data object pointer.
        /// </summary>
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;
        public PoCacheWriter(IServiceJobContext jobContext,
            IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
            IHttpClientFactory httpClientFactory, 
            ILogger logger, 
            CancellationToken cancellationToken) 
            : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            // just in case we need to keep track of DataObjectProviders being called
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;

            var pendingPosDO = PoConstants.PendingPosDataObject;
            // A missing config section leaves UploadObject false. The same pattern applies to the
            // two registrations below, and each passes null as the third argument.
            RegisterDataReader<PendingPoDataReader>(pendingPosDO, new CacheWriterObjectConfig
                {UploadObject = Config?.CacheWriterServiceConfig?.PendingPos?.Enable ?? false}
                , null);
            
            var poHeadersDO = PoConstants.PoHeadersDataObject;
            RegisterDataReader<PoHeadersDataReader>(poHeadersDO, new CacheWriterObjectConfig
                {UploadObject = Config?.CacheWriterServiceConfig?.PoHeaders?.Enable ?? false}
                , null);
            
            var poItemsDO = PoConstants.PoItemsDataObject;
            RegisterDataReader<PoItemsDataReader>(poItemsDO, new CacheWriterObjectConfig
                {UploadObject = Config?.CacheWriterServiceConfig?.PoItems?.Enable ?? false}
                , null);
        }

        /// <summary>
        /// Called with a data object pointer such as PoConstants.PendingPosDataObject, and returns
        /// whatever detector the injected provider supplies for it.
        /// </summary>
        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }

    }
}
