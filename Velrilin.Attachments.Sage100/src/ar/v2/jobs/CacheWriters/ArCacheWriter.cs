/*
 * Registers the four sage100/ar/2 data readers for jobs, job types, clients and client types with
 * the cache writer base class, and supplies that base with change detectors from an injected
 * provider.
 */
using Autofac;
using ChangeAndDeletionTooling;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.SystemInterfaces.ar._2;
using System.Net.Http;
using System.Threading;

namespace Velrilin.Attachments.Sage100.ar.v2.jobs.CacheWriters
{
    [ServiceRunner(ServiceRunnerName, typeof(ArCacheWriterConfig), typeof(Sage100SystemConfig))]
    public class ArCacheWriter : CacheWriterServiceWithDiffySupportV2<ArCacheWriterConfig, Sage100SystemConfig>
    {
        /// <summary>
        /// Name under which the ServiceRunner attribute registers this job.
        /// </summary>
        public const string ServiceRunnerName = "sage100/ar/2 Cache Writer";

        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;

        public ArCacheWriter(IServiceJobContext jobContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken) : base(jobContext, httpClientFactory, logger, cancellationToken)
        {

            // Each key names the data object one reader serves; the same variable is reused for
            // all four registrations.
            var configKeyName = "sage100/ar/2/jobs";
            // Config is read from the base after its constructor has run. The null-conditional
            // chain makes a missing ApiConfig or section count as disabled because null == true is
            // false, so the reader is still registered but UploadObject is false.
            RegisterDataReader<SystemInterfaces.ar._2.jobs.JobsDataReader>(configKeyName, new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.Jobs?.Enable == true });

            configKeyName = "sage100/ar/2/job_types";
            RegisterDataReader<SystemInterfaces.ar._2.job_types.JobTypesDataReader>(configKeyName, new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.JobTypes?.Enable == true });

            configKeyName = "sage100/ar/2/clients";
            RegisterDataReader<SystemInterfaces.ar._2.clients.ReceivableClientDataReader>(configKeyName, new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.Clients?.Enable == true });

            configKeyName = "sage100/ar/2/client_types";
            RegisterDataReader<SystemInterfaces.ar._2.client_types._2.ClientTypesDataReader>(configKeyName, new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.ClientTypes?.Enable == true });

            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;
        }

        /// <summary>
        /// Returns whatever detector the provider gives for the pointer; nothing is cached here.
        /// </summary>
        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }
    }
}
