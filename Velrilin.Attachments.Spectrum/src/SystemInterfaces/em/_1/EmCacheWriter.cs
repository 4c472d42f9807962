/*
 * Base class for the em cache writers. Its constructor registers the cost centers data reader at
 * one data-object pointer, with upload gated by config. It also builds a SQLite change detector
 * provider that keys each row by company code plus cost center code. GetChangeDetector hands each
 * pointer the base class asks about to that provider, so changes are tracked per natural key.
 */
using GnetLogger;
using Velrilin.Attachments.Spectrum.ConfigModels;

using PriviNia.Core.SystemInterface;
using PriviNia.Core.Plugins.ServiceRunner;
using ChangeAndDeletionTooling;
using Newtonsoft.Json.Linq;


namespace Velrilin.Attachments.Spectrum.SystemInterfaces.em._1
{
    public abstract class EmCacheWriter : CacheWriterServiceWithDiffySupportV2<EmCacheWriterConfig, SpectrumSystemConfig>
    {
        /// <summary>
        /// Built once in the constructor and reused for every GetChangeDetector call.
        /// </summary>
        private readonly DefaultDataObjectSqliteChangeDetectorProviderV2 _changeDetectorProvider;
        protected EmCacheWriter(
            IServiceJobContext jobContext,
            System.Net.Http.IHttpClientFactory httpClientFactory,
            ILogger logger,
            System.Threading.CancellationToken cancellationToken
            ) : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            // Enable cost centers
            var costCenterUri = "spectrum/em/1/cost_centers";

            // Upload stays false when Config, ApiConfig or CostCentersConfig is null, or when
            // Enable is false.
            RegisterDataReader<cost_centers.CostCentersDataReader>(costCenterUri, new CacheWriterObjectConfig
            {
                UploadObject = this.Config?.ApiConfig?.CostCentersConfig?.Enable ?? false
            });

            var options = new DataObjectSqliteChangeDetectorProviderOptionsV2(OrganizationContext)
            {
                DefaultKeyResolver = obj =>
                {
                    // If a row lacks either column, the indexer returns null and ToString throws.
                    return ("natural", new string[]
                    {
                        ((JObject)obj)["Company_Code"].ToString(),
                        ((JObject)obj)["Cost_Center_Code"].ToString()
                    });
                }
            };
            // This pointer gets a resolver that builds the same key as the default. For example,
            // Company_Code "01" and Cost_Center_Code "100" give ("natural", ["01", "100"]).
            options.ForDataObjectAt("spectrum/em/1/cost_centers")
                .UseKeyResolver(CostCentersKeyResolver);

            _changeDetectorProvider = new DefaultDataObjectSqliteChangeDetectorProviderV2(options);
        }
        private static (string compoundKeyName, string[] compoundKeyValues) CostCentersKeyResolver(object obj)
        {
            var row = (JObject)obj;
            return ("natural", new[]
                    {
                        row["Company_Code"].ToString(),
                        row["Cost_Center_Code"].ToString()
                    });
        }

        /// <summary>
        /// The base writer calls this for each data object, and each call goes through the provider
        /// built in the constructor.
        /// </summary>
        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _changeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }
    }
}
