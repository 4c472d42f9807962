/*
 * Caches the ET_HILTI_DATA_MC table as the spectrum/hilti/1/eq_loc_transfer data object for the
 * connector app. The constructor registers EquipmentLocationTransferDataReader for that pointer,
 * with uploading turned on by the Enable flag in HiltiCacheWriterConfig. It also builds a change
 * detector provider. GetChangeDetector hands out a detector per data object pointer from that
 * provider, and the provider tells rows apart by the key the configured resolver returns.
 */
using System.Data.SqlClient;
using System.Net.Http;
using System.Threading;
using Autofac;
using ChangeAndDeletionTooling;
using GnetLogger;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.SystemInterfaces.hilti._1.equipment_location_transfer;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.hilti._1
{
    [ServiceRunner(
        "spectrum/hilti/1 Cache Writer - Connector App",
        typeof(HiltiCacheWriterConfig),
        typeof(SpectrumSystemConfig)
    )]
    public class ConnectorAppCacheWriter : HiltiCacheWriter
    {
        public ConnectorAppCacheWriter(
            IServiceJobContext jobContext,
            IHttpClientFactory httpClientFactory,
            ILogger logger,
            CancellationToken cancellationToken) : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
        }
    }

    public abstract class HiltiCacheWriter :
        CacheWriterServiceWithDiffySupportV2<HiltiCacheWriterConfig, SpectrumSystemConfig>
    {
        private readonly DefaultDataObjectSqliteChangeDetectorProviderV2 _changeDetectorProvider;

        protected HiltiCacheWriter(
            IServiceJobContext jobContext,
            IHttpClientFactory httpClientFactory,
            ILogger logger,
            CancellationToken cancellationToken) : base(jobContext, httpClientFactory, logger,
            cancellationToken)
        {
           
            var dataObjectPointer = "spectrum/hilti/1/eq_loc_transfer";
            // Uploading stays off unless the config and every section on the path exist and Enable
            // is true.
            RegisterDataReader<EquipmentLocationTransferDataReader>(dataObjectPointer,
                new CacheWriterObjectConfig()
                {
                    UploadObject = Config?.ApiConfig?.EqLocTransferConfig?.Enable ?? false
                }
            );

            //Set up the ChangeDetectorProvider
            var changeDetectorProviderOptions = new DataObjectSqliteChangeDetectorProviderOptionsV2(OrganizationContext)
            {
                DefaultKeyResolver = obj =>
                    ("natural",
                        new[]
                        {
                            ((JObject) obj)["Company_Code"].ToString(),
                        }),
            };

            // The default resolver keys an object by Company_Code alone, which would give every
            // row of one company the same key, so eq_loc_transfer rows are keyed by Company_Code
            // and ID instead. For example, rows (A, 5) and (A, 6) yield keys [A, 5] and [A, 6]
            // rather than both [A].
            changeDetectorProviderOptions
                .ForDataObjectAt("spectrum/hilti/1/eq_loc_transfer")
                .UseKeyResolver(EqLocTransferKeyResolver);

            // Built once in the constructor and reused for every GetChangeDetector call.
            _changeDetectorProvider =
                new DefaultDataObjectSqliteChangeDetectorProviderV2(changeDetectorProviderOptions);

        }

        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _changeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }

        /// <summary>
        /// Both values are read with ToString, so an object without Company_Code or ID throws here.
        /// </summary>
        private static (string KeyType, string[] KeyFields) EqLocTransferKeyResolver(object obj)
        {
            var jObject = (JObject) obj;
            return ("natural", new[]
            {
                jObject["Company_Code"].ToString(),
                jObject["ID"].ToString()
            });
        }
    }

    
    public class HiltiCacheWriterConfig : ConfigBase
    {
        /// <summary>
        /// Creates the nested section up front so Enable can be read from a default config, where
        /// it starts as false.
        /// </summary>
        public HiltiCacheWriterConfig()
        {
            ApiConfig = new Api()
            {
                EqLocTransferConfig = new EqLocTransferConfig()
            };
        }

        [Title("spectrum/hilti/1")]
        public Api ApiConfig { get; set; }
    }

    public class Api
    {
        [Title("Equipment Location Transfer")]
        public EqLocTransferConfig EqLocTransferConfig { get; set; }
    }

    public class EqLocTransferConfig
    {
        [Description("ET_HILTI_DATA_MC -> spectrum/hilti/1/eq_loc_transfer")]
        public bool Enable { get; set; }
    }
}
