/*
 * Sets up the sa cache writer. The constructor registers readers for company_information and
 * control_file and gates each on its Enable flag. It also builds a SQLite change detector
 * provider, which GetChangeDetector hands out per data object pointer. The pointer strings in
 * registration and in ForDataObjectAt must match for a custom key resolver to apply.
 */
using ChangeAndDeletionTooling;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.SystemInterfaces;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using System.Data.SQLite;
using Velrilin.Attachments.Spectrum.SystemInterfaces.sa._1.company_information;
using Velrilin.Attachments.Spectrum.SystemInterfaces.sa._1.control_file;
using System.Net.Http;
using System.Threading;
using PriviNia.Core.ConfigModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.sa._1
{
    public abstract class SaCacheWriter : CacheWriterServiceWithDiffySupportV2<SaCacheWriterConfig, SpectrumSystemConfig>
    {
        private readonly DefaultDataObjectSqliteChangeDetectorProviderV2 _changeDetectorProvider;


        protected SaCacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken) : base(
            jobContext, httpClientFactory, logger, cancellationToken)
        {
            RegisterDataReader<CompanyInformationDataReader>("spectrum/sa/1/company_information", new CacheWriterObjectConfig
            {
                UploadObject = Config?.ApiConfig?.CompanyInformationConfig?.Enable ?? default
            });

            RegisterDataReader<ControlFileDataReader>("spectrum/sa/1/control_file", new CacheWriterObjectConfig
            {
                UploadObject = Config?.ApiConfig?.ControlFileConfig?.Enable ?? default
            });

            // company_information gets no resolver of its own here, so it is left to this default
            // and its rows are keyed by Company_Code alone.
            var dataObjectSqliteChangeDetectorProviderOptions = new DataObjectSqliteChangeDetectorProviderOptionsV2(OrganizationContext)
            {
                DefaultKeyResolver = obj => ("natural", new[]
                {
                    ((JObject) obj)["Company_Code"].ToString()
                })
            };

            dataObjectSqliteChangeDetectorProviderOptions.ForDataObjectAt("spectrum/sa/1/control_file")
                .UseKeyResolver(ControlFileKeyResolver);

            _changeDetectorProvider = new DefaultDataObjectSqliteChangeDetectorProviderV2(
                dataObjectSqliteChangeDetectorProviderOptions
            );

        }

        /// <summary>
        /// Casts directly rather than calling JObject.FromObject, so the row must already be a
        /// JObject. Record_ID is used as-is because ControlFileDataReader selects columns without
        /// aliases; company "01" with Record_ID "GL" keys as ("natural", ["01", "GL"]).
        /// </summary>
        private static (string type, string[] values) ControlFileKeyResolver(object obj)
        {
            var jObject = (JObject)obj;
            return (
                type: "natural",
                values: new[]
                {
                    jObject["Company_Code"].ToString(),
                    jObject["Record_ID"].ToString()
                });
        }

        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _changeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }
    }
}
