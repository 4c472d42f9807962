/*
 * Sets up the cache writer for the em/2 interface. The constructor registers one data reader for
 * equipment and one for equipment types, each under its pointer string. Change detection for each
 * pointer is handed to an injected provider, and the base class drives reading, diffing and
 * uploading. Registration runs in the constructor after the base constructor has finished, so
 * Config is already available to decide which objects get uploaded.
 */
using System.Threading;
using ChangeAndDeletionTooling;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Sage100.ConfigModels;
using GnetLogger;
using System.Net.Http;
using Velrilin.Attachments.Sage100.pm._2.Models;
using Velrilin.Attachments.Sage100.SystemInterfaces.em._2.equipment;
using Velrilin.Attachments.Sage100.SystemInterfaces.em._2.equipment_types;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.em._2
{
    [ServiceRunner(ServiceRunnerName, typeof(EmCacheWriterConfig), typeof(Sage100SystemConfig))]
    public class EmCacheWriter : CacheWriterServiceWithDiffySupportV2<EmCacheWriterConfig, Sage100SystemConfig>
    {
        internal const string ServiceRunnerName = "sage100/em/2 Cache Writer";
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;

        public EmCacheWriter(
            IServiceJobContext jobContext,
            IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
            IHttpClientFactory httpClientFactory,
            ILogger logger,
            CancellationToken cancellationToken)
            : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;

            // A missing config section or a missing Enable flag evaluates to false, so the reader
            // is still registered but its objects are not uploaded.
            RegisterDataReader<EquipmentDataReader>("sage100/em/2/equipment", new CacheWriterObjectConfig
            {
                UploadObject = Config?.ApiConfig?.Equipment?.Enable ?? false
            });

            RegisterDataReader<EquipmentTypesDataReader>("sage100/em/2/equipment_types", new CacheWriterObjectConfig
            {
                UploadObject = Config?.ApiConfig?.EquipmentTypes?.Enable ?? false
            });
        }

        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }
    }
}
