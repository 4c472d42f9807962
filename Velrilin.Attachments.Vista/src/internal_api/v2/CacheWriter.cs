/*
 * Background service that writes Vista internal data objects to the cache, registered with the
 * service runner under ServiceRunnerName along with its config types. The constructor registers
 * two data readers, each with its cache pointer and an upload flag read from configuration. Change
 * detection is delegated to the injected provider for each data object pointer.
 */
using Autofac;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using ChangeAndDeletionTooling;
using System.Net.Http;
using System.Threading;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.internal_api.v2
{
    [ServiceRunner(ServiceRunnerName, typeof(CacheWriterConfig), typeof(Velrilin.Attachments.Vista.ConfigModels.ViewpointSystemConfig))]
    public class CacheWriter : CacheWriterServiceWithDiffySupportV2<CacheWriterConfig, Velrilin.Attachments.Vista.ConfigModels.ViewpointSystemConfig>
    {
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;
        internal const string ServiceRunnerName = "vista/internal/2 Cache Writer";
        
        public CacheWriter(IServiceJobContext jobContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken) : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;
            // Each reader uploads only when its Enable flag is true. A missing config or section
            // falls back to false.
            this.RegisterDataReader<dddtshared.DDDTSharedDataReader>("vista/internal/2/dddtshared", new CacheWriterObjectConfig{UploadObject = this.Config?.ApiConfig?.DDDTShared?.Enable ?? false});this.RegisterDataReader<user_profiles.UserProfilesDataReader>("vista/internal/2/user_profiles", new CacheWriterObjectConfig{UploadObject = this.Config?.ApiConfig?.UserProfiles?.Enable ?? false});
        }

        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }
    }
}
