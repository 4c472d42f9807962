/*
 * Defines the work-order cache writer services. Two concrete classes share one base and are
 * registered under the cloud and connector-app names. The base registers data readers for WO
 * headers and WO sites, each uploaded only when its switch in the writer config is true. It also
 * builds a SQLite change detector provider that identifies records by natural key.
 * GetChangeDetector serves detectors from that provider for each data object path.
 */
using ChangeAndDeletionTooling;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.SystemInterfaces.wo._1.wo_headers;
using Velrilin.Attachments.Spectrum.SystemInterfaces.wo._1.wo_sites;
using System.Net.Http;
using System.Threading;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.wo._1;

[ServiceRunner(WoConstants.CacheWriterName, typeof(WoCacheWriterConfig), typeof(SpectrumSystemConfig))]
public class CloudServiceCacheWriter : WoCacheWriter
{
    public CloudServiceCacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken) : base(jobContext, httpClientFactory, logger, cancellationToken)
    {
    }
}

[ServiceRunner(WoConstants.ConnectorAppCacheWriterName, typeof(WoCacheWriterConfig), typeof(SpectrumSystemConfig))]
public class ConnectorAppCacheWriter : WoCacheWriter
{
    public ConnectorAppCacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken) : base(jobContext, httpClientFactory, logger, cancellationToken)
    {
    }
}

public abstract class WoCacheWriter : CacheWriterServiceWithDiffySupportV2<
    WoCacheWriterConfig,
    SpectrumSystemConfig>
{
    /// <summary>
    /// Built once in the constructor and shared by every data object path this writer handles.
    /// </summary>
    private readonly DefaultDataObjectSqliteChangeDetectorProviderV2 _changeDetectorProvider;

    protected WoCacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken)
        : base(jobContext, httpClientFactory, logger, cancellationToken)
    {
        // The null-conditional chain means a missing config section leaves the upload turned off
        // instead of throwing.
        RegisterDataReader<WoHeadersDataReader>(
            $"{WoConstants.WoHeader.ObjectCacheEndpoint}",
            new CacheWriterObjectConfig
            {
                UploadObject = Config?.ApiConfig?.WoHeaderConfig?.Enable == true,
            }
        );
        RegisterDataReader<WoSitesDataReader>(
            $"{WoConstants.WoSite.ObjectCacheEndpoint}",
            new CacheWriterObjectConfig
            {
                UploadObject = Config?.ApiConfig?.WoSiteConfig?.Enable == true,
            }
        );

        // Paths without a dedicated resolver are keyed on Company_Code alone.
        var detectorProviderOptions = new DataObjectSqliteChangeDetectorProviderOptionsV2(OrganizationContext)
        {
            DefaultKeyResolver = obj => ("natural", new[] { $"{((JObject)obj)["Company_Code"]}" }),
        };
        // The "!" only suppresses nullable warnings; these constants are compile-time strings.
        detectorProviderOptions.ForDataObjectAt(WoConstants.WoHeader.ObjectCacheEndpoint!).UseKeyResolver(WoHeadersKeyResolver);
        detectorProviderOptions.ForDataObjectAt(WoConstants.WoSite.ObjectCacheEndpoint!).UseKeyResolver(WoSitesKeyResolver);
        _changeDetectorProvider = new DefaultDataObjectSqliteChangeDetectorProviderV2(detectorProviderOptions);
    }
    protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        => _changeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
    /// <summary>
    /// A header is identified by company and WO number, so company 1 with WO 500 gives key parts
    /// ["1","500"]. The object must already be a JObject, or the cast throws.
    /// </summary>
    private static (string, string[]) WoHeadersKeyResolver(object obj)
    {
        var jObject = (JObject)obj;
        return (
            "natural",
            new[]
            {
                $"{jObject["Company_Code"]}",
                $"{jObject["WO_Number"]}"
            }
        );
    }

    /// <summary>
    /// A site is identified by company and ship-to ID, so company 1 with ship-to 7 gives ["1","7"].
    /// </summary>
    private static (string, string[]) WoSitesKeyResolver(object obj)
    {
        var jObject = (JObject)obj;
        return (
            "natural",
            new[]
            {
                $"{jObject["Company_Code"]}",
                $"{jObject["Ship_To_ID"]}"
            }
        );
    }
}
