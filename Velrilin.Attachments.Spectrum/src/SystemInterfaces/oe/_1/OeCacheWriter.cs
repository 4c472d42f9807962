/*
 * Builds the order-entry cache writer: it reads ship vias through ShipViasDataReader and finds
 * changed rows with detectors from a per-object change detector provider. The constructor first
 * builds the key-resolver options, then creates the provider from them, then registers the reader.
 * The base later asks GetChangeDetector for a detector per data object path.
 */
using System.Net.Http;
using System.Collections.Concurrent;
using System.Threading;
using GnetLogger;
using Autofac;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using PriviNia.Core;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.Plugins.ServiceRunner;
using ChangeAndDeletionTooling;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.oe._1
{
    public abstract class OeCacheWriter : CacheWriterServiceWithDiffySupportV2<OeCacheWriterConfig, SpectrumSystemConfig>
    {
        /// <summary>
        /// Created once in the constructor and shared by every GetChangeDetector call.
        /// </summary>
        private readonly DefaultDataObjectSqliteChangeDetectorProviderV2 _changeDetectorProvider;

        protected OeCacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken)
            : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            // OrganizationContext is supplied by the base, which has finished constructing before
            // this body runs.
            var detectorOptions = BuildOptions(OrganizationContext);
            _changeDetectorProvider = new DefaultDataObjectSqliteChangeDetectorProviderV2(detectorOptions);
            Register();
        }

        private void Register()
        {
            // -------------------------------------------------
            // OE ship vias
            // -------------------------------------------------
            const string shipVias = "spectrum/oe/1/ship_vias";
            // The ship_vias reader is always registered; the Enable flag only sets UploadObject,
            // and it falls back to false when any level of the config is null.
            RegisterDataReader<ship_vias.ShipViasDataReader>(shipVias, new CacheWriterObjectConfig
            {
                UploadObject = this.Config?.ApiConfig?.ShipViasConfig?.Enable ?? false,
            });
        }

        private DataObjectSqliteChangeDetectorProviderOptionsV2 BuildOptions(IOrganizationContext context)
        {
            // Objects with no resolver of their own are keyed by Company_Code alone under the
            // "natural" cache type.
            var options = new DataObjectSqliteChangeDetectorProviderOptionsV2(context)
            {
                DefaultKeyResolver = obj =>
                    ("natural", new[]{
                        ((JObject)obj)["Company_Code"].ToString()})
            };

            var shipVias = options.ForDataObjectAt("spectrum/oe/1/ship_vias");

            // Overrides that default for ship_vias, so a company's ship vias are told apart by
            // their own code.
            shipVias.UseKeyResolver(ShipViasResolver);

            return options;
        }


        /// <summary>
        /// Keys a ship via by company and ship-via code; e.g. Company_Code "01" and Ship_Via_Code
        /// "UPS" give ("natural", ["01", "UPS"]). Both fields must be present, since a missing one
        /// makes the indexer return null and ToString throw.
        /// </summary>
        private static (string cacheType, string[] keys) ShipViasResolver(object obj)
        {
            var j = (JObject)obj;
            return ("natural", new[]
            {
                j["Company_Code"].ToString(),
                j["Ship_Via_Code"].ToString()
            });
        }

        /// <summary>
        /// Returns the provider's detector for the given pointer, so ship_vias uses
        /// ShipViasResolver and any other path uses the default resolver.
        /// </summary>
        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _changeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }
    }


    /// <summary>
    /// ApiConfig and ShipViasConfig both get default instances, so Enable stays false until the
    /// settings turn it on.
    /// </summary>
    public class OeCacheWriterConfig : ConfigBase
    {
        [PriviNia.Core.ServiceConfigSchema.Attributes.Title("spectrum/oe/1")]
        public Api ApiConfig { get; set; } = new Api();
    }

    public class Api
    {
        [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Ship Vias")]
        public ShipViasConfig ShipViasConfig { get; set; } = new ShipViasConfig();
    }


    public class ShipViasConfig
    {
        [PriviNia.Core.ServiceConfigSchema.Attributes.Description("OE_SHIP_VIA_MC-> spectrum/oe/1/ship_vias")]
        public bool Enable { get; set; }
    }

}
