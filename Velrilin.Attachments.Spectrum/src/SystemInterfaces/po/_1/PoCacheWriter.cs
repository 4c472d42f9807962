/*
 * Registers four purchase-order data readers under their spectrum/po/1 model paths and gives each
 * path a change detector keyed on business fields. The constructor builds the SQLite
 * change-detector options from the organization context, stores the provider built from them, and
 * then registers the readers. GetChangeDetector later hands out detectors from that stored
 * provider by data-object path. Each path string in Register is repeated in BuildOptions, so
 * changing one without the other leaves that path on the default key. Each object is uploaded only
 * when its Enable flag in the configuration is set.
 */
using System.Net.Http;
using System.Threading;
using ChangeAndDeletionTooling;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.Spectrum.SystemInterfaces.po._1.po_batches.add;
using Velrilin.Attachments.Spectrum.SystemInterfaces.po._1.po_descriptions;
using Velrilin.Attachments.Spectrum.SystemInterfaces.po._1.po_details;
using Velrilin.Attachments.Spectrum.SystemInterfaces.po._1.po_headers;
using Velrilin.Attachments.Spectrum.SystemInterfaces.po._1.po_inquiries;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.po._1
{
    public abstract class PoCacheWriter : CacheWriterServiceWithDiffySupportV2<PoCacheWriterConfig, ConfigModels.SpectrumSystemConfig>
    {
        /// <summary>
        /// Built once in the constructor from BuildOptions and shared by every GetChangeDetector
        /// call.
        /// </summary>
        private readonly DefaultDataObjectSqliteChangeDetectorProviderV2 _changeDetectorProvider;

        protected PoCacheWriter(
            IServiceJobContext jobContext, 
            IHttpClientFactory httpClientFactory,
            ILogger logger,
            CancellationToken cancellationToken) 
            : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            var options = BuildOptions(OrganizationContext);
            _changeDetectorProvider = new DefaultDataObjectSqliteChangeDetectorProviderV2(options);
            
            Register();
        }

        /// <summary>
        /// The null-conditional chain with ?? false means a missing Config, ApiConfig or section
        /// leaves that object not uploaded rather than throwing.
        /// </summary>
        private void Register()
        {
            const string modelPath = "spectrum/po/1/po_headers";
            RegisterDataReader<PurchaseOrderHeadersDataReader>(modelPath, new CacheWriterObjectConfig
            {
                UploadObject = Config?.ApiConfig?.PurchaseOrderHeadersConfig?.Enable ?? false
            });
            
            const string detailPath = "spectrum/po/1/po_details";
            RegisterDataReader<PurchaseOrderDetailsDataReader>(detailPath, new CacheWriterObjectConfig
            {
                UploadObject = Config?.ApiConfig?.PurchaseOrderDetailsConfig?.Enable ?? false
            });
            
            const string poInquiriesPath = "spectrum/po/1/po_inquiries";
            RegisterDataReader<PurchaseOrderInquiriesDataReader>(poInquiriesPath, new CacheWriterObjectConfig
            {
                UploadObject = Config?.ApiConfig?.PurchaseOrdersInquiriesConfig?.Enable ?? false
            });
            
            // Only the descriptions object also names a schema file and a sample file, both under
            // the same model path.
            const string poDescriptionsPath = "spectrum/po/1/po_descriptions";
            RegisterDataReader<PurchaseOrderDescriptionsDataReader>(poDescriptionsPath, new CacheWriterObjectConfig
            {
                UploadObject = Config?.ApiConfig?.PurchaseOrdersDescritionsConfig?.Enable ?? false,
                Schema = $"spectrum/po/1/po_descriptions.schema.json",
                Sample = $"spectrum/po/1/po_descriptions.sample.json"
            });
        }

        /// <summary>
        /// The default resolver keys a record by Company_Code alone and applies to any path not
        /// given its own resolver; each of the four registered paths gets a finer key below.
        /// </summary>
        private DataObjectSqliteChangeDetectorProviderOptionsV2 BuildOptions(IOrganizationContext context)
        {
            var options = new DataObjectSqliteChangeDetectorProviderOptionsV2(context)
            {
                DefaultKeyResolver = obj => ("natural", new[]
                {
                    ((JObject)obj)["Company_Code"].ToString()
                }),
            };
        
            options.ForDataObjectAt("spectrum/po/1/po_headers").UseKeyResolver(PurchaseOrderHeadersResolver);
            options.ForDataObjectAt("spectrum/po/1/po_details").UseKeyResolver(PurchaseOrderDetailsResolver);
            options.ForDataObjectAt("spectrum/po/1/po_inquiries").UseKeyResolver(PurchaseOrderInquiriesResolver);
            options.ForDataObjectAt("spectrum/po/1/po_descriptions").UseKeyResolver(PurchaseOrderDesacriptionsResolver);

            return options;
        }

        /// <summary>
        /// Keys a header by company and PO number: Company_Code "01" and PO_Number "1001" give
        /// ("natural", ["01", "1001"]). The cast throws for input that is not a JObject, and a
        /// missing field yields a null token whose ToString call throws.
        /// </summary>
        private static (string, string[]) PurchaseOrderHeadersResolver(object obj)
        {
            var purchaseOrderHeader = (JObject) obj;
            return ("natural", new[]
            {
                purchaseOrderHeader["Company_Code"].ToString(),
                purchaseOrderHeader["PO_Number"].ToString()
            });
        }
        
        /// <summary>
        /// Adds Line_Number so each line of an order gets its own key, e.g. ["01", "1001", "3"].
        /// </summary>
        private static (string, string[]) PurchaseOrderDetailsResolver(object obj)
        {
            var purchaseOrderHeader = (JObject)obj;
            return ("natural", new[]
            {
                purchaseOrderHeader["Company_Code"].ToString(),
                purchaseOrderHeader["PO_Number"].ToString(),
                purchaseOrderHeader["Line_Number"].ToString()
            });
        }
        
        /// <summary>
        /// Uses the same two-part key as headers, giving one record per company and PO number.
        /// </summary>
        private static (string, string[]) PurchaseOrderInquiriesResolver(object obj)
        {
            var purchaseOrderHeader = (JObject)obj;
            return ("natural", new[]
            {
                purchaseOrderHeader["Company_Code"].ToString(),
                purchaseOrderHeader["PO_Number"].ToString()
            });
        }

        /// <summary>
        /// Needs four parts: company, PO number, the detail sequence, and the description sequence
        /// within that detail.
        /// </summary>
        private static (string, string[]) PurchaseOrderDesacriptionsResolver(object obj)
        {
            var purchaseOrderHeader = (JObject)obj;
            return ("natural", new[]
            {
                purchaseOrderHeader["Company_Code"].ToString(),
                purchaseOrderHeader["PO_Number"].ToString(),
                purchaseOrderHeader["Detail_Sequence"].ToString(),
                purchaseOrderHeader["Description_Sequence"].ToString()
            });
        }

        /// <summary>
        /// Delegates to the provider built in the constructor, which picks the detector for the
        /// given path.
        /// </summary>
        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _changeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }
    }
}
