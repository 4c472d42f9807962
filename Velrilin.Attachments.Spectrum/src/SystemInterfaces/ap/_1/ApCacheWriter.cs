/*
 * Sets up the accounts-payable cache writer. The constructor registers fourteen data readers, each
 * under a "spectrum/ap/1/..." pointer, and uploads one only when the matching Enable flag in
 * ApCacheWriterConfig is true. It then builds a SQLite-backed change detector provider whose
 * per-pointer key resolvers turn each record into a key kind and an ordered list of key values.
 * GetChangeDetector overrides the base hook and answers a pointer with that provider's detector.
 * The same pointer strings tie readers, key resolvers and detectors together, so a pointer added
 * or renamed in one place has to change in the others as well.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Authentication;
using System.Threading;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.approval_invoices;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.epayments_return;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.paid_invoices;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.payments;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.posted_invoices;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.rejected_invoices;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.sc_change_orders;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.sc_details;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.sc_headers;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.subcontract;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.unposted_invoices;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.use_taxes;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.vendor_contacts;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.vendors;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;


namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1
{
    /// <summary>
    /// Abstract, so only derived classes are created; the generic arguments bind the service to
    /// ApCacheWriterConfig as its settings and SpectrumSystemConfig as its system config.
    /// </summary>
    public abstract class ApCacheWriter : CacheWriterServiceWithDiffySupportV2<ApCacheWriterConfig, ConfigModels.SpectrumSystemConfig>
    {
        /// <summary>
        /// Assigned once, at the end of the constructor, and used by GetChangeDetector for every
        /// lookup; readonly, so the field cannot be reassigned after construction.
        /// </summary>
        private readonly DefaultDataObjectSqliteChangeDetectorProviderV2 _changeDetectorProvider;

        /// <summary>
        /// Runs in a fixed order: readers are registered first, then key resolvers are attached to
        /// the change detector options, and only then is the provider created from those options.
        /// Config is read right after the base constructor, and the ?. chains mean a missing
        /// Config, ApiConfig or sub-config gives false instead of throwing.
        /// </summary>
        protected ApCacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, GnetLogger.ILogger logger, CancellationToken cancellationToken) : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            // Each registration pairs a reader type with the pointer its data is stored under; the
            // == true turns a null from the ?. chain into false, so an absent section disables the
            // upload just like Enable = false.
            RegisterDataReader<ScDetailsDataReader>(
               "spectrum/ap/1/sc_details",
               new CacheWriterObjectConfig
               {
                   UploadObject = Config?.ApiConfig?.ScDetailsConfig?.Enable == true
               });
            RegisterDataReader<ScHeadersDataReader>(
               "spectrum/ap/1/sc_headers",
               new CacheWriterObjectConfig
               {
                   UploadObject = Config?.ApiConfig?.ScHeadersConfig?.Enable == true
               });
            RegisterDataReader<VendorsDataReader>(
               "spectrum/ap/1/vendors",
               new CacheWriterObjectConfig
               {
                   UploadObject = Config?.ApiConfig?.VendorsConfig?.Enable == true
               });
            RegisterDataReader<VendorContactsDataReader>(
               "spectrum/ap/1/vendor_contacts",
               new CacheWriterObjectConfig
               {
                   UploadObject = Config?.ApiConfig?.VendorContactsConfig?.Enable == true
               });
            RegisterDataReader<UseTaxesDataReader>(
               "spectrum/ap/1/use_taxes",
               new CacheWriterObjectConfig
               {
                   UploadObject = Config?.ApiConfig?.UseTaxesConfig?.Enable == true
               });
            RegisterDataReader<ApprovalnvoicesDataReader>(
               "spectrum/ap/1/approval_invoices",
               new CacheWriterObjectConfig
               {
                   UploadObject = Config?.ApiConfig?.ApprovalInvoicesConfig?.Enable == true
               });
            RegisterDataReader<UnpostedInvoicesDataReader>(
               "spectrum/ap/1/unposted_invoices",
               new CacheWriterObjectConfig
               {
                   UploadObject = Config?.ApiConfig?.UnpostedInvoicesConfig?.Enable == true
               });
            RegisterDataReader<PostedInvoicesDataReader>(
               "spectrum/ap/1/posted_invoices",
               new CacheWriterObjectConfig
               {
                   UploadObject = Config?.ApiConfig?.PostedInvoicesConfig?.Enable == true
               });
            RegisterDataReader<PaidInvoicesDataReader>(
               "spectrum/ap/1/paid_invoices",
               new CacheWriterObjectConfig
               {
                   UploadObject = Config?.ApiConfig?.PaidInvoicesConfig?.Enable == true
               });
            RegisterDataReader<RejectedInvoicesDataReader>(
               "spectrum/ap/1/rejected_invoices",
               new CacheWriterObjectConfig
               {
                   UploadObject = Config?.ApiConfig?.RejectedInvoicesConfig?.Enable == true
               });
            RegisterDataReader<SubcontractDataReader>(
               "spectrum/ap/1/subcontract",
               new CacheWriterObjectConfig
               {
                   UploadObject = Config?.ApiConfig?.SubcontractConfig?.Enable == true
               });
            // The pointer here is epay_return, not the epayments_return namespace name; the
            // resolver setup below uses the same spelling, and the two must stay in step.
            RegisterDataReader<EPaymentsReturnDataReader>(
               "spectrum/ap/1/epay_return",
               new CacheWriterObjectConfig
               {
                   UploadObject = Config?.ApiConfig?.EPaymentsReturnConfig?.Enable == true
               });
            RegisterDataReader<PaymentsDataReader>(
               "spectrum/ap/1/payments",
               new CacheWriterObjectConfig
               {
                   UploadObject = Config?.ApiConfig?.PaymentsConfig?.Enable == true
               });
            RegisterDataReader<ScChangeOrdersDataReader>(
               "spectrum/ap/1/sc_change_orders",
               new CacheWriterObjectConfig
               {
                   UploadObject = Config?.ApiConfig?.ScChangeOrdersConfig?.Enable == true
               });

            // The options carry OrganizationContext from the base class, and every per-pointer
            // resolver is attached to this instance before the provider is built from it.
            var changeDetectorOptions = new DataObjectSqliteChangeDetectorProviderOptionsV2(OrganizationContext);

            // Default resolver that keys a record by Company_Code alone, e.g. a record with
            // Company_Code "01" gives ("natural", ["01"]). Unlike the resolvers below, it casts
            // obj straight to JObject rather than converting it with FromObject, so it accepts
            // only records already held as JObject. Each of the fourteen registered pointers gets
            // its own resolver below.
            changeDetectorOptions.DefaultKeyResolver = (object obj) => new ValueTuple<string, string[]>(
                   "natural",
                   new[] { ((Newtonsoft.Json.Linq.JObject)obj)["Company_Code"].ToString() });

            changeDetectorOptions
                  .ForDataObjectAt("spectrum/ap/1/sc_headers")
                  .UseKeyResolver(ScHeadersKeyResolver);
            changeDetectorOptions
                  .ForDataObjectAt("spectrum/ap/1/sc_details")
                  .UseKeyResolver(ScDetailsKeyResolver);
            changeDetectorOptions
                  .ForDataObjectAt("spectrum/ap/1/vendors")
                  .UseKeyResolver(VendorsKeyResolver);
            changeDetectorOptions
                  .ForDataObjectAt("spectrum/ap/1/vendor_contacts")
                  .UseKeyResolver(VendorContactsKeyResolver);
            changeDetectorOptions
                  .ForDataObjectAt("spectrum/ap/1/use_taxes")
                  .UseKeyResolver(UseTaxesKeyResolver);
            // The five invoice pointers share one resolver, so all of them key on the same four
            // fields.
            changeDetectorOptions
                  .ForDataObjectAt("spectrum/ap/1/approval_invoices")
                  .UseKeyResolver(InvoicesKeyResolver);
            changeDetectorOptions
                  .ForDataObjectAt("spectrum/ap/1/unposted_invoices")
                  .UseKeyResolver(InvoicesKeyResolver);
            changeDetectorOptions
                  .ForDataObjectAt("spectrum/ap/1/posted_invoices")
                  .UseKeyResolver(InvoicesKeyResolver);
            changeDetectorOptions
                  .ForDataObjectAt("spectrum/ap/1/paid_invoices")
                  .UseKeyResolver(InvoicesKeyResolver);
            changeDetectorOptions
                  .ForDataObjectAt("spectrum/ap/1/rejected_invoices")
                  .UseKeyResolver(InvoicesKeyResolver);
            changeDetectorOptions
                  .ForDataObjectAt("spectrum/ap/1/subcontract")
                  .UseKeyResolver(SubcontractKeyResolver);
            changeDetectorOptions
                  .ForDataObjectAt("spectrum/ap/1/epay_return")
                  .UseKeyResolver(EPaymentsReturnKeyResolver);
            changeDetectorOptions
                  .ForDataObjectAt("spectrum/ap/1/payments")
                  .UseKeyResolver(PaymentsKeyResolver);
            changeDetectorOptions
                  .ForDataObjectAt("spectrum/ap/1/sc_change_orders")
                  .UseKeyResolver(ScChangeOrdersKeyResolvers);

            // Created last, from the fully configured options.
            _changeDetectorProvider =
                  new DefaultDataObjectSqliteChangeDetectorProviderV2(changeDetectorOptions);
        }

        /// <summary>
        /// Every call goes to the single provider, so the detector returned for a pointer such as
        /// "spectrum/ap/1/vendors" uses the key resolver attached to that pointer in the
        /// constructor.
        /// </summary>
        protected override ChangeAndDeletionTooling.IObjectChangeDetector
               GetChangeDetector(string dataObjectPointer)
        {
            return _changeDetectorProvider
                  .ProvideChangeDetector(dataObjectPointer);
        }

        /// <summary>
        /// Converts any record to a JObject with FromObject and keys it on company, vendor and
        /// subcontract number, e.g. Company_Code "01", Vendor_Code "V7" and Subcontract_Number
        /// "123" give ("natural", ["01", "V7", "123"]). A missing property makes the indexer return
        /// null and ToString throw, so each key field must be present in the record.
        /// </summary>
        private static ValueTuple<string, string[]> ScHeadersKeyResolver(object obj)
        {
            var o = Newtonsoft.Json.Linq.JObject.FromObject(obj);
            return new ValueTuple<string, string[]>(
                   "natural",
                   new[] {o["Company_Code"].ToString(),
                         o["Vendor_Code"].ToString(),
                         o["Subcontract_Number"].ToString()});
        }
        /// <summary>
        /// The only resolver here that uses the "id" key kind, with the record's id as the single
        /// value, e.g. id 42 gives ("id", ["42"]).
        /// </summary>
        private static ValueTuple<string, string[]> ScDetailsKeyResolver(object obj)
        {
            var o = Newtonsoft.Json.Linq.JObject.FromObject(obj);
            return new ValueTuple<string, string[]>("id", new[] { o["id"].ToString() });
        }
        /// <summary>
        /// Two-part natural key: a vendor is identified by company and vendor code, so the same
        /// vendor code under two companies yields two distinct keys.
        /// </summary>
        private static ValueTuple<string, string[]> VendorsKeyResolver(object obj)
        {
            var o = Newtonsoft.Json.Linq.JObject.FromObject(obj);
            return new ValueTuple<string, string[]>(
                   "natural",
                   new[] {o["Company_Code"].ToString(),
                         o["Vendor_Code"].ToString()});
        }
        /// <summary>
        /// Adds Contact_ID to the vendor key, so several contacts of one vendor keep separate keys.
        /// </summary>
        private static ValueTuple<string, string[]> VendorContactsKeyResolver(
               object obj)
        {
            var o = Newtonsoft.Json.Linq.JObject.FromObject(obj);
            return new ValueTuple<string, string[]>(
                   "natural",
                   new[] {o["Company_Code"].ToString(),
                         o["Vendor_Code"].ToString(),
                         o["Contact_ID"].ToString()});
        }
        /// <summary>
        /// Keys use-tax codes within a company, e.g. Company_Code "01" and Use_Tax_Code "T1" give
        /// ("natural", ["01", "T1"]).
        /// </summary>
        private static ValueTuple<string, string[]> UseTaxesKeyResolver(object obj)
        {
            var o = Newtonsoft.Json.Linq.JObject.FromObject(obj);
            return new ValueTuple<string, string[]>(
                   "natural",
                   new[] {o["Company_Code"].ToString(),
                         o["Use_Tax_Code"].ToString()});
        }
        /// <summary>
        /// Shared by the approval, unposted, posted, paid and rejected invoice pointers.
        /// Invoice_Type_Code is part of the key, so two invoices with the same number for the same
        /// vendor but different types are tracked separately.
        /// </summary>
        private static ValueTuple<string, string[]> InvoicesKeyResolver(object obj)
        {
            var o = Newtonsoft.Json.Linq.JObject.FromObject(obj);
            return new ValueTuple<string, string[]>(
                   "natural",
                   new[] {o["Company_Code"].ToString(),
                         o["Vendor_Code"].ToString(),
                         o["Invoice_Number"].ToString(),
                         o["Invoice_Type_Code"].ToString()});
        }
        /// <summary>
        /// Reads the same three fields in the same order as ScHeadersKeyResolver, so a subcontract
        /// record and its header yield equal key values.
        /// </summary>
        private static ValueTuple<string, string[]> SubcontractKeyResolver(object obj)
        {
            var o = Newtonsoft.Json.Linq.JObject.FromObject(obj);
            return new ValueTuple<string, string[]>(
                   "natural",
                   new[] {o["Company_Code"].ToString(),
                         o["Vendor_Code"].ToString(),
                         o["Subcontract_Number"].ToString()});
        }
        /// <summary>
        /// The invoice key plus Check_Number, e.g. ("natural", ["01", "V7", "INV9", "T", "5001"]),
        /// so each check against one invoice gets its own key.
        /// </summary>
        private static ValueTuple<string, string[]> EPaymentsReturnKeyResolver(
               object obj)
        {
            var o = Newtonsoft.Json.Linq.JObject.FromObject(obj);
            return new ValueTuple<string, string[]>(
                   "natural",
                   new[] {o["Company_Code"].ToString(),
                         o["Vendor_Code"].ToString(),
                         o["Invoice_Number"].ToString(),
                         o["Invoice_Type_Code"].ToString(),
                         o["Check_Number"].ToString()});
        }
        /// <summary>
        /// The invoice key plus Payment_Number, so each payment against one invoice gets its own
        /// key.
        /// </summary>
        private static ValueTuple<string, string[]> PaymentsKeyResolver(object obj)
        {
            var o = Newtonsoft.Json.Linq.JObject.FromObject(obj);
            return new ValueTuple<string, string[]>(
                   "natural",
                   new[] {o["Company_Code"].ToString(),
                         o["Vendor_Code"].ToString(),
                         o["Invoice_Number"].ToString(),
                         o["Invoice_Type_Code"].ToString(),
                         o["Payment_Number"].ToString()});
        }
        /// <summary>
        /// Six-part key that combines customer, job and change request with subcontractor and
        /// subcontract; it reads Subcontractor_Code rather than the Vendor_Code used by the other
        /// subcontract resolvers.
        /// </summary>
        private static ValueTuple<string, string[]> ScChangeOrdersKeyResolvers(
               object obj)
        {
            var o = Newtonsoft.Json.Linq.JObject.FromObject(obj);
            return new ValueTuple<string, string[]>(
                   "natural",
                   new[] {o["Company_Code"].ToString(),
                         o["Customer_Code"].ToString(),
                         o["Job_Number"].ToString(),
                         o["Change_Request_Number"].ToString(),
                         o["Subcontractor_Code"].ToString(),
                         o["Subcontract_Number"].ToString()});
        }
    }
}
