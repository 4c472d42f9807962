/*
 * Registers a cache-writer service with the service runner host under a fixed name, binding its
 * own config type and the Sage 100 system config. The constructor hands its dependencies to the
 * base class and then registers one data reader under a route key, switching its upload on or off
 * from a config flag.
 */
using System.Net.Http;
using System.Threading;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Autofac;
using Autofac.Core;
using ChangeAndDeletionTooling;
using GnetLogger;
using Velrilin.Attachments.Sage100.ConfigModels;

namespace Velrilin.Attachments.Sage100.TemplateClasses
{
    [ServiceRunner(CacheWriter.ServiceRunnerName, typeof (CacheWriterConfig), typeof (Sage100SystemConfig))]
    public class CacheWriter : CacheWriterServiceWithDiffySupport<CacheWriterConfig, Sage100SystemConfig>
    {
        internal const string ServiceRunnerName = "<TODOpartnerurlpart>/<TODOsiurlpart>/<TODOversion> Cache Writer";

        public CacheWriter(IServiceJobContext jobContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IHttpClientFactory httpClientFactory,
            ILogger logger, CancellationToken cancellationToken) : base(jobContext, dataObjectChangeDetectorProvider,httpClientFactory, logger, cancellationToken)
        {
            // If Config, ApiConfig or the object section is null, the chain yields null and falls
            // back to false, so the reader is still registered but with UploadObject off.
            RegisterDataReader<TODOobject.DataReader>("<TODOpartnerurlpart>/<TODOsiurlpart>/<TODOversion>/<TODOobject>",
                new CacheWriterObjectConfig {UploadObject = Config?.ApiConfig?.TODOobject?.Enable ?? false});
        }
    }
}
