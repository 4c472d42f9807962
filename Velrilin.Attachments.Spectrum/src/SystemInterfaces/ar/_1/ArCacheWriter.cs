/*
 * Feeds accounts-receivable data objects into a cache and sets up change detection for them. The
 * constructor makes two passes over the same fourteen paths. First it registers a data reader type
 * for each path, with UploadObject taken from that path's Enable flag in the writer config. Then
 * it builds change-detector options that say, for each path, which JSON fields make up a record's
 * natural key. The finished options go into a provider kept in a field, and GetChangeDetector
 * hands out a detector per path from it. The constructor is protected, and CloudServiceCacheWriter
 * and ConnectorAppCacheWriter derive from this class to create it.
 */
using Autofac;
using ChangeAndDeletionTooling;
using Newtonsoft.Json.Linq;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Data.SQLite;
using System.Net.Http;
using System.Threading;
using GnetLogger;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.customers;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.contracts;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.sales_taxes;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.invoices;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.unposted_receipts;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.posted_pay_history;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.terms;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.customer_contacts;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.change_request;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.contract_fixed_price ;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.contract_unit_price ;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.customer_bill_to;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.unit_of_measures;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.change_order;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1
{
    public class ArCacheWriter : CacheWriterServiceWithDiffySupportV2<ArCacheWriterConfig, SpectrumSystemConfig>
    {
        /// <summary>
        /// Built once at the end of the constructor from the resolver options and read afterwards
        /// only by GetChangeDetector.
        /// </summary>
        private readonly DefaultDataObjectSqliteChangeDetectorProviderV2 _changeDetectorProvider;

        protected ArCacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken
            )
            : base(jobContext: jobContext, httpClientFactory: httpClientFactory, logger: logger, cancellationToken: cancellationToken)
        {
            // Each UploadObject comes from the matching Enable switch. The null-conditional chain
            // falls back to default, which is false, so a null Config or ApiConfig registers all
            // fourteen paths with UploadObject false.
            RegisterDataReader<CustomerDataReader>("spectrum/ar/1/customers", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.CustomerConfig?.Enable ?? default });
            RegisterDataReader<ContractsDataReader>("spectrum/ar/1/contracts", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.ContractConfig?.Enable ?? default });
            RegisterDataReader<SalesTaxesDataReader>("spectrum/ar/1/sales_taxes", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.SalesTaxesConfig?.Enable ?? default });
            RegisterDataReader<InvoicesDataReader>("spectrum/ar/1/invoices", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.InvoicesConfig?.Enable ?? default });
            RegisterDataReader<UnpostedCashReceiptsDataReader>("spectrum/ar/1/unposted_receipts", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.UnpostedCashReceiptsConfig?.Enable ?? default });
            RegisterDataReader<PostedPayHistoryDataReader>("spectrum/ar/1/posted_pay_history", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.PostedPayHistoryConfig?.Enable ?? default });
            RegisterDataReader<TermsDataReader>("spectrum/ar/1/terms", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.TermsConfig?.Enable ?? default });
            RegisterDataReader<CustomerContactsDataReader>("spectrum/ar/1/customer_contacts", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.CustomerContactsConfig.Enable ?? default });
            RegisterDataReader<ChangeRequestDataReader>("spectrum/ar/1/change_requests", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.ChangeRequestConfig.Enable ?? default });
            RegisterDataReader<ContractFixedPriceDataReader>("spectrum/ar/1/contract_fixed_price", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.ContractFixedPriceConfig?.Enable ?? default });
            RegisterDataReader<ContractUnitPriceDataReader>("spectrum/ar/1/contract_unit_price", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.ContractUnitPriceConfig?.Enable ?? default });
            RegisterDataReader<ArCustomerBillToDataReader>("spectrum/ar/1/customer_bill_to", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.CustomerBillToConfig?.Enable ?? default });
            RegisterDataReader<UnitOfMeasuresDataReader>("spectrum/ar/1/unit_of_measures", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.UnitOfMeasuresConfig.Enable ?? default });
            RegisterDataReader<ArChangeOrderDataReader>("spectrum/ar/1/change_order", new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.ChangeOrdersConfig.Enable ?? default });

            // The default resolver keys a record on Company_Code then Customer_Code, the same
            // parts as CustomerKeyResolver. Each of the fourteen paths registered above also gets
            // its own resolver below.
            var detectorProviderOptions =
                new DataObjectSqliteChangeDetectorProviderOptionsV2(OrganizationContext)
                {
                    DefaultKeyResolver = obj => ("natural", new[]
                    {
                        ((JObject) obj)["Company_Code"].ToString(),
                        ((JObject) obj)["Customer_Code"].ToString()
                    })
                };

            // Paths are matched by the same strings used in RegisterDataReader.
            // ContractKeyResolver is reused for contracts, contract_fixed_price and
            // contract_unit_price, so records under all three paths are keyed by company, customer
            // and job number.
            detectorProviderOptions.ForDataObjectAt("spectrum/ar/1/contracts").UseKeyResolver(ContractKeyResolver);
            detectorProviderOptions.ForDataObjectAt("spectrum/ar/1/sales_taxes").UseKeyResolver(SalesTaxesKeyResolver);
            detectorProviderOptions.ForDataObjectAt("spectrum/ar/1/invoices").UseKeyResolver(InvoicesKeyResolver);
            detectorProviderOptions.ForDataObjectAt("spectrum/ar/1/customers").UseKeyResolver(CustomerKeyResolver);
            detectorProviderOptions.ForDataObjectAt("spectrum/ar/1/unposted_receipts").UseKeyResolver(UnpostedCashReceiptsKeyResolver);
            detectorProviderOptions.ForDataObjectAt("spectrum/ar/1/posted_pay_history").UseKeyResolver(PostedPayHistoryKeyResolver);
            detectorProviderOptions.ForDataObjectAt("spectrum/ar/1/terms").UseKeyResolver(TermsKeyResolver);
            detectorProviderOptions.ForDataObjectAt("spectrum/ar/1/customer_contacts").UseKeyResolver(CustomerContactsKeyResolver);
            detectorProviderOptions.ForDataObjectAt("spectrum/ar/1/change_requests").UseKeyResolver(ChangeRequestKeyResolver);
            detectorProviderOptions.ForDataObjectAt("spectrum/ar/1/contract_fixed_price").UseKeyResolver(ContractKeyResolver);
            detectorProviderOptions.ForDataObjectAt("spectrum/ar/1/contract_unit_price").UseKeyResolver(ContractKeyResolver);
            detectorProviderOptions.ForDataObjectAt("spectrum/ar/1/customer_bill_to").UseKeyResolver(CustomerBillToKeyResolver);
            detectorProviderOptions.ForDataObjectAt("spectrum/ar/1/unit_of_measures").UseKeyResolver(UnitOfMeasuresKeyResolver);
            detectorProviderOptions.ForDataObjectAt("spectrum/ar/1/change_order").UseKeyResolver(ChangeOrderKeyResolver);
            // The provider is built only after every resolver is attached, so it receives the
            // complete options.
            _changeDetectorProvider = new DefaultDataObjectSqliteChangeDetectorProviderV2(detectorProviderOptions);
        }

        /// <summary>
        /// Keys a change request on company, customer, job and change request number, in that
        /// order. Each resolver casts its input to JObject, so any other input throws
        /// InvalidCastException. A field missing from the object makes the indexer return null, and
        /// the ToString call then throws.
        /// </summary>
        private static (string resolverKey, string[] keyParts) ChangeRequestKeyResolver(object obj)
        {
            var jo = (JObject)obj;

            return ("natural", new[]
            {
                jo["Company_Code"].ToString(),
                jo["Customer_Code"].ToString(),
                jo["Job_Number"].ToString(),
                jo["Change_Request_Number"].ToString()
            });
        }

        private static (string resolverKey, string[] keyParts) CustomerKeyResolver(object obj)
        {
            var jo = (JObject)obj;

            return ("natural", new[]
            {
                jo["Company_Code"].ToString(),
                jo["Customer_Code"].ToString()
            });
        }

        /// <summary>
        /// For a record with Company_Code "01", Customer_Code "C100" and Job_Number "J7", the key
        /// parts are ["01", "C100", "J7"] under the resolver key "natural". Fixed-price and
        /// unit-price contract rows use this same key, so two rows under one of those paths with
        /// the same company, customer and job produce the same key.
        /// </summary>
        private static (string resolverKey, string[] keyParts) ContractKeyResolver(object obj)
        {

            var jo = (JObject)obj;

            return ("natural", new[]
            {
                jo["Company_Code"].ToString(),
                jo["Customer_Code"].ToString(),
                jo["Job_Number"].ToString()
            });
        }
        private static (string resolverKey, string[] keyParts) SalesTaxesKeyResolver(object obj)
        {
            var jo = (JObject)obj;

            return ("natural", new[]
            {
                jo["Company_Code"].ToString(),
                jo["Sales_Tax_Code"].ToString()
            });
        }

        /// <summary>
        /// Invoices are keyed on company, customer, Invoice_Or_Transaction and Transaction_Type, so
        /// the same invoice number under two transaction types gives two distinct keys.
        /// </summary>
        private static (string resolverKey, string[] keyParts) InvoicesKeyResolver(object obj)
        {
            var jo = (JObject)obj;

            return ("natural", new[]
            {
                jo["Company_Code"].ToString(),
                jo["Customer_Code"].ToString(),
                jo["Invoice_Or_Transaction"].ToString(),
                jo["Transaction_Type"].ToString()
            });
        }

        /// <summary>
        /// Unposted receipts are keyed by Transaction_Code and Reference_Number under the company
        /// and customer, with no invoice field.
        /// </summary>
        private static (string resolverKey, string[] keyParts) UnpostedCashReceiptsKeyResolver(object obj)
        {
            var jo = (JObject)obj;

            return ("natural", new[]
            {
                jo["Company_Code"].ToString(),
                jo["Customer_Code"].ToString(),
                jo["Transaction_Code"].ToString(),
                jo["Reference_Number"].ToString()
            });
        }

        /// <summary>
        /// Uses six parts, adding Payment_Number and Reference_Number to the invoice fields, so
        /// several payments against one invoice get separate keys.
        /// </summary>
        private static (string resolverKey, string[] keyParts) PostedPayHistoryKeyResolver(object obj)
        {
            var jo = (JObject)obj;

            return ("Natural", new[]
            {
                jo["Company_Code"].ToString(),
                jo["Customer_Code"].ToString(),
                jo["Invoice_Or_Transaction"].ToString(),
                jo["Payment_Number"].ToString(),
                jo["Reference_Number"].ToString(),
                jo["Transaction_Type"].ToString()
            });
        }

        private static (string resolverKey, string[] keyParts) TermsKeyResolver(object obj)
        {
            var jo = (JObject)obj;

            return ("natural", new[]
            {
                jo["Company_Code"].ToString(),
                jo["Terms_Code"].ToString()
            });
        }
        /// <summary>
        /// Contact_ID comes first here, while every other resolver starts with Company_Code. The
        /// parts are read in array order, so changing the order changes the key produced for the
        /// same record.
        /// </summary>
        private static (string resolverKey, string[] keyParts) CustomerContactsKeyResolver(object obj)
        {
            var jo = (JObject)obj;

            return ("natural", new[]
            {
                jo["Contact_ID"].ToString(),
                jo["Company_Code"].ToString(),
                jo["Customer_Code"].ToString()
            });
        }
        /// <summary>
        /// Adds Billto_Code to company and customer, so one customer can hold several bill-to rows
        /// with separate keys.
        /// </summary>
        private static (string resolverKey, string[] keyParts) CustomerBillToKeyResolver(object obj)
        {
            var jo = (JObject)obj;

            return ("natural", new[]
            {
                jo["Company_Code"].ToString(),
                jo["Customer_Code"].ToString(),
                jo["Billto_Code"].ToString()
            });
        }
        private static (string resolverKey, string[] keyParts) UnitOfMeasuresKeyResolver(object obj)
        {
            var jo = (JObject)obj;

            return ("natural", new[]
            {
                jo["Company_Code"].ToString(),
                jo["Unit_Of_Measure"].ToString()
            });
        }
        private static (string resolverKey, string[] keyParts) ChangeOrderKeyResolver(object obj)
        {
            var jo = (JObject)obj;

            return ("natural", new[]
            {
                jo["Company_Code"].ToString(),
                jo["Customer_Code"].ToString(),
                jo["Job_Number"].ToString(),
                jo["Change_Order_Number"].ToString()
            });
        }

        /// <summary>
        /// Only delegates to the provider built in the constructor, so the key used for a pointer
        /// is whichever resolver was attached to that path.
        /// </summary>
        protected override IObjectChangeDetector GetChangeDetector(
            string dataObjectPointer)
            => _changeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
    }
}
