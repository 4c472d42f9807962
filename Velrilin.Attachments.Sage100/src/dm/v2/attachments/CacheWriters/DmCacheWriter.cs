/*
 * Registers the attachments data reader for the sage100/dm/2 cache under the cache writer service
 * name, on a base class with diff support. Uploading of the attachments object is switched by the
 * Enable flag of DmCacheWriterConfig, which is read once in the constructor.
 */
using System.Threading;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Autofac;
using Velrilin.Attachments.Sage100.SystemInterfaces.dm._2.attachments;
using Velrilin.Attachments.Sage100.ConfigModels;
using ServiceConfigSchema = PriviNia.Core.ServiceConfigSchema;

namespace Velrilin.Attachments.Sage100.dm.v2.attachments.CacheWriters
{
    [ServiceRunner(ServiceRunnerName, typeof(DmCacheWriterConfig), typeof(Sage100SystemConfig))]
    public class DmCacheWriter : CacheWriterServiceWithDiffySupport<DmCacheWriterConfig, Sage100SystemConfig>
    {
        public const string ServiceRunnerName = DmConstants.CacheWriterName;

        public DmCacheWriter(IServiceJobContext jobContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, System.Net.Http.IHttpClientFactory httpClientFactory, GnetLogger.ILogger logger, CancellationToken cancellationToken) : base(jobContext, dataObjectChangeDetectorProvider, httpClientFactory, logger, cancellationToken)
        {
            var route = DmConstants.attachments.ObjectCacheEndpoint;

            RegisterDataReader<AttachmentsDataReader>(route, new CacheWriterObjectConfig
            {
                UploadObject = base.Config?.ApiConfig?.attachments?.Enable ?? false                                
            });
        }
    }

    public class DmCacheWriterConfig : ConfigBase
    {
        /// <summary>
        /// Builds the nested sections up front, so a new config has ApiConfig.attachments set with
        /// Enable false.
        /// </summary>
        public DmCacheWriterConfig()
        {
            ApiConfig = new Api
            {
                attachments = new attachments()
            };
        }
        [ServiceConfigSchema.Attributes.Title("sage100/dm/2")]
        public Api ApiConfig { get; set; }

        public class attachments
        {
            [ServiceConfigSchema.Attributes.Description("atchmt -> sage100/dm/2/attachments")]
            public bool Enable { get; set; }
        }
        public class Api
        {
            [ServiceConfigSchema.Attributes.Title("Attachments")]
            public attachments attachments { get; set; }
        }
    }
}
