/*
 * Registers five cache data readers: invoices, purchase order types, purchase orders, vendor types
 * and vendors. Each reader is registered under its own route suffix, and its UploadObject setting
 * is taken from a matching Enable switch in ApCacheWriterConfig. Each config section pairs a
 * source table name with its route in its Description, so the vendor_types section points at the
 * vndtyp table that VendorTypesDataReader selects from. Every reader is registered whatever its
 * switch says; the switch only decides whether its objects are uploaded.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.SystemInterfaces.ap._2.invoices;
using Velrilin.Attachments.Sage100.SystemInterfaces.ap._2.purchase_order_types;
using Velrilin.Attachments.Sage100.SystemInterfaces.ap._2.purchase_orders;
using Velrilin.Attachments.Sage100.SystemInterfaces.ap._2.vendor_types;
using Velrilin.Attachments.Sage100.SystemInterfaces.ap._2.vendors;
using System.Net.Http;
using System.Threading;
using GnetLogger;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ap._2
{
    [ServiceRunner("sage100/ap/2 Cache Writer", typeof(ApCacheWriterConfig), typeof(Sage100SystemConfig))]
    public class ApCacheWriter : CacheWriterServiceWithDiffySupport<ApCacheWriterConfig, Sage100SystemConfig>
    {
        public const string ServiceRunnerName = "sage100/ap/2 Cache Writer";

        /// <summary>
        /// The parameters are passed straight to the base class. Here the cancellation token comes
        /// last, unlike in the action processor's constructor.
        /// </summary>
        public ApCacheWriter(IServiceJobContext jobContext,
            IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
            IHttpClientFactory httpClientFactory,
            ILogger logger,
            CancellationToken cancellationToken)
            : base(jobContext, dataObjectChangeDetectorProvider, httpClientFactory, logger, cancellationToken)
        {
            var suffix_invoices = "sage100/ap/2/invoices";
            // Because of the null-conditionals and the comparison with true, a null Config,
            // ApiConfig or section, or a false flag, all give UploadObject false. For example, a
            // config whose invoices section is null registers the invoices reader with uploads
            // off.
            RegisterDataReader<InvoicesDataReader>(suffix_invoices, new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.invoices?.Enable == true });

            var suffix_purchase_order_types = "sage100/ap/2/purchase_order_types";
            // Registration order is the order of these calls, not the order of the properties in
            // Api.
            RegisterDataReader<PurchaseOrderTypesDataReader>(suffix_purchase_order_types, new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.purchase_order_types?.Enable == true });

            var suffix_purchase_orders = "sage100/ap/2/purchase_orders";
            RegisterDataReader<PurchaseOrdersDataReader>(suffix_purchase_orders, new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.purchase_orders?.Enable == true });

            var suffix_vendor_types = "sage100/ap/2/vendor_types";
            RegisterDataReader<VendorTypesDataReader>(suffix_vendor_types, new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.vendor_types?.Enable == true });

            var suffix_vendors = "sage100/ap/2/vendors";
            RegisterDataReader<VendorsDataReader>(suffix_vendors, new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.vendors?.Enable == true });
        }
    }

    public class ApCacheWriterConfig : ConfigBase
    {
        public ApCacheWriterConfig()
        {
            // Every section is filled in so that a new config shows all five switches, each false
            // by default. The null checks in ApCacheWriter still cover configs whose sections end
            // up null.
            ApiConfig = new Api() { invoices = new invoices(), purchase_order_types = new purchase_order_types(), purchase_orders = new purchase_orders(), vendor_types = new vendor_types(), vendors = new vendors() };
        }

        [Title("sage100/ap/2")]
        public Api ApiConfig { get; set; }

        /// <summary>
        /// Each nested class shares its name with the Api property that holds it, so declarations
        /// read as "invoices invoices"; renaming one means renaming both.
        /// </summary>
        public class invoices
        {
            /// <summary>
            /// The Description reads "source table -&gt; route suffix"; this one alone spells out
            /// the attribute's full namespace.
            /// </summary>
            [System.ComponentModel.Description("acpinv -> sage100/ap/2/invoices")]
            public bool Enable { get; set; }
        }

        public class purchase_orders
        {
            [Description("pchord -> sage100/ap/2/purchase_orders")]
            public bool Enable { get; set; }
        }

        public class purchase_order_types
        {
            [Description("pchtyp -> sage100/ap/2/purchase_order_types")]
            public bool Enable { get; set; }
        }

        public class vendors
        {
            [Description("actpay -> sage100/ap/2/vendors")]
            public bool Enable { get; set; }
        }

        public class vendor_types
        {
            [Description("vndtyp -> sage100/ap/2/vendor_types")]
            public bool Enable { get; set; }
        }

        /// <summary>
        /// Title gives each section's label in the config schema. ApCacheWriter reads only the
        /// nested Enable value under each property.
        /// </summary>
        public class Api
        {
            [Title("Invoices(4.2)")]
            public invoices invoices { get; set; }

            [Title("Purchase Orders (6.6)")]
            public purchase_orders purchase_orders { get; set; }

            [Title("Purchase Order Types")]
            public purchase_order_types purchase_order_types { get; set; }

            [Title("Vendors (4.4)")]
            public vendors vendors { get; set; }

            [Title("Vendor Types")]
            public vendor_types vendor_types { get; set; }

        }
    }
}
