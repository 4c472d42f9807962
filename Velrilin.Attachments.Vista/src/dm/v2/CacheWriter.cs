/*
 * Registers three data readers that feed attachment options, attachment types and attachments into
 * the cache, and switches each one on through its CacheWriterConfig flag. It also supplies change
 * detectors from an injected provider. The base class asks for a detector through
 * GetChangeDetector for each data object pointer, and this class only forwards that request.
 */
using System.Net.Http;
using System.Threading;
using Autofac;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.dm.v2
{
    [ServiceRunner("vista/dm/2 Cache Writer", typeof(CacheWriterConfig), typeof(ViewpointSystemConfig))]
    public class CacheWriter : CacheWriterServiceWithDiffySupportV2<CacheWriterConfig, ViewpointSystemConfig>
    {
        /// <summary>
        /// Used only by GetChangeDetector, which passes the pointer to the provider unchanged.
        /// </summary>
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;
        internal const string ServiceRunnerName = "vista/dm/2 Cache Writer";

        public CacheWriter(IServiceJobContext jobContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken) : base(jobContext, httpClientFactory, logger, cancellationToken)
        {

            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;
            RegisterDataReader<dm.v2.attachment_options.DataReader>("vista/dm/2/attachment_options", new CacheWriterObjectConfig() {UploadObject =  Config?.ApiConfig?.attachment_options?.Enable ?? false});
            RegisterDataReader<dm.v2.attachment_types.DataReader>("vista/dm/2/attachment_types", new CacheWriterObjectConfig() {UploadObject =  Config?.ApiConfig?.attachment_types?.Enable ?? false});
            // The attachments reader takes a larger config. Besides UploadObject it carries
            // AddDate and TableName as raw strings, and each is passed as an empty string when the
            // section or the value is missing.
            RegisterDataReader<dm.v2.attachments.DataReader>("vista/dm/2/attachments", new dm.v2.attachments.DataReaderConfig() {UploadObject =  Config?.ApiConfig?.attachments?.Enable ?? false, AddDate = Config?.ApiConfig?.attachments?.AddDate ?? string.Empty, TableName = Config?.ApiConfig?.attachments?.TableName ?? string.Empty});
        }
        
        protected override ChangeAndDeletionTooling.IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }
    }
}
