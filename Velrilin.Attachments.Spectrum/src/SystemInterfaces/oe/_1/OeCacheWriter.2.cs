/*
 * Writes Spectrum oe/1 ship via rows to the cache and uses a SQLite-backed change detector to tell
 * which rows changed. The constructor first builds change-detector options from the organization
 * context and creates the provider, then registers ShipViasDataReader under
 * spectrum/oe/1/ship_vias. GetChangeDetector hands out detectors from that provider by data object
 * pointer. Change-detection keys come from the ship vias resolver, or from the company-only
 * default for any other pointer.
 */
using System.Net.Http;
using System.Threading;
using Autofac;
using ChangeAndDeletionTooling;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.SystemInterfaces.oe._1.ship_vias;
using Microsoft.Extensions.DependencyInjection;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.oe._1
{
    public abstract class OeCacheWriter : CacheWriterServiceWithDiffySupportV2<OeCacheWriterConfig, SpectrumSystemConfig>
    {
        /// <summary>
        /// Created once in the constructor and reused for every GetChangeDetector call.
        /// </summary>
        private readonly DefaultDataObjectSqliteChangeDetectorProviderV2 _changeDetectorProvider;

        protected OeCacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken) : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            var opts = BuildOptions(OrganizationContext);
            _changeDetectorProvider = new DefaultDataObjectSqliteChangeDetectorProviderV2(opts);

            Register();
        }

        private void Register()
        {
            // The reader is registered even when Enable is false; the flag only sets UploadObject,
            // which is also false when the config or its section is absent.
            const string shipViasObjectPointer = "spectrum/oe/1/ship_vias";

            //Ship Vias
            RegisterDataReader<ShipViasDataReader>(shipViasObjectPointer, new CacheWriterObjectConfig
            {
                UploadObject = Config?.ApiConfig?.ShipViasConfig?.Enable ?? false
            });
        }

        private DataObjectSqliteChangeDetectorProviderOptionsV2 BuildOptions(IOrganizationContext context)
        {
            // The default key is the Company_Code value alone, so every row of one company gets
            // the same key, for example ["A"]. A row without Company_Code fails here, because
            // ToString is called on a null token.
            var opts = new DataObjectSqliteChangeDetectorProviderOptionsV2(context)
            {
                // If an object type doesn't have a specific resolver, fall back to this one
                DefaultKeyResolver = obj => (
                    keyType: "natural",
                    keyValues: new[]
                    {
                        ((JObject)obj)["Company_Code"].ToString()
                    })
            };

            opts.ForDataObjectAt("spectrum/oe/1/ship_vias")
                .UseKeyResolver(ShipViasResolver);

            return opts;
        }

        #region Ship Vias
        /// <summary>
        /// Keys each ship via by company and code, so two ship vias of one company stay distinct;
        /// for example, Company_Code "A" and Ship_Via_Code "X1" give keyType natural with
        /// ["A","X1"]. Both columns must be present, since calling ToString on a missing token
        /// throws.
        /// </summary>
        private static (string keyType, string[] keyValues) ShipViasResolver(object obj)
        {
            var jobject = (JObject)obj;
            return (keyType: "natural",
                keyValues: new[]
                {
                    jobject["Company_Code"].ToString(),
                    jobject["Ship_Via_Code"].ToString()
                });
        }
        #endregion

        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _changeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }
    }

    [ServiceRunner("spectrum/oe/1 Cache Writer", typeof(OeCacheWriterConfig), typeof(SpectrumSystemConfig))]
    public class CloudServiceCacheWriter : OeCacheWriter
    {
        public CloudServiceCacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken) : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
        }
    }

    [ServiceRunner("spectrum/oe/1 Cache Writer - Connector App", typeof(OeCacheWriterConfig), typeof(SpectrumSystemConfig))]
    public class ConnectorAppCacheWriter : OeCacheWriter
    {
        public ConnectorAppCacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken) : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
        }
    }
}
