/*
 * Defines the per-path switches for the accounts-receivable cache writer. The config holds one Api
 * object, which holds one small config per data object, each with a single Enable flag. The
 * writer's constructor reads that flag to set the path's upload setting. The constructor here
 * fills every branch, so a new config has no null branches and every flag is false. The
 * Description on each flag lists source table names and the cache path they feed.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1
{
    public class ArCacheWriterConfig : ConfigBase
    {
        /// <summary>
        /// Every branch the writer reads is created here, so a default config gives each path
        /// UploadObject false.
        /// </summary>
        public ArCacheWriterConfig()
        {
            ApiConfig = new Api
            {
                ContractConfig = new ContractConfig(),
                CustomerConfig = new CustomerConfig(),
                SalesTaxesConfig = new SalesTaxesConfig(),
                InvoicesConfig = new InvoicesConfig(),
                UnpostedCashReceiptsConfig = new UnpostedCashReceiptsConfig(),
                PostedPayHistoryConfig = new PostedPayHistoryConfig(),
                TermsConfig = new TermsConfig(),
                CustomerContactsConfig = new CustomerContactsConfig(),
                ChangeRequestConfig = new ChangeRequestConfig(),
                ContractFixedPriceConfig = new ContractFixedPriceConfig(),
                ContractUnitPriceConfig = new ContractUnitPriceConfig(),
                CustomerBillToConfig = new CustomerBillToConfig(),
                UnitOfMeasuresConfig = new UnitOfMeasuresConfig(),
                ChangeOrdersConfig = new ChangeOrdersConfig()
            };
        }
        [Title("spectrum/ar/1")]
        public Api ApiConfig { get; set; }
    }

    /// <summary>
    /// This Api is declared at namespace level and is separate from the Api nested inside
    /// ArActionProcessorConfig. Inside that class, the name Api refers to its own nested type.
    /// </summary>
    public class Api
    {
        [Title("Customers")]
        public CustomerConfig CustomerConfig { get; set; }

        [Title("Contracts")]
        public ContractConfig ContractConfig { get; set; }

        [Title("SalesTaxes")]
        public SalesTaxesConfig SalesTaxesConfig{ get; set; }

        [Title("Invoices")]
        public InvoicesConfig  InvoicesConfig{ get; set; }

        [Title("UnpostedCashReceipts")]
        public UnpostedCashReceiptsConfig UnpostedCashReceiptsConfig{ get; set; }

        [Title("PostedPayHistory")]
        public PostedPayHistoryConfig PostedPayHistoryConfig{ get; set; }

        [Title("Terms")]
        public TermsConfig TermsConfig{ get; set; }

        [Title("CustomerContacts")]
        public CustomerContactsConfig CustomerContactsConfig { get; set; }

        [Title("ChangeRequests")]
        public ChangeRequestConfig ChangeRequestConfig { get; set; }

        [Title("ContractFixedPrice")]
        public ContractFixedPriceConfig ContractFixedPriceConfig {get; set;}

        [Title("ContractUnitPrice")]
        public ContractUnitPriceConfig ContractUnitPriceConfig {get; set;}

        [Title("CustomerBillTo")]
        public CustomerBillToConfig CustomerBillToConfig {get;set;}

        [Title("UnitOfMeasures")]
        public UnitOfMeasuresConfig UnitOfMeasuresConfig {get;set;}

        [Title("ChangeOrders")]
        public ChangeOrdersConfig ChangeOrdersConfig {get; set;}
    }

    public class CustomerConfig
    {
        /// <summary>
        /// Defaults to false. The writer passes it as the UploadObject flag for
        /// spectrum/ar/1/customers.
        /// </summary>
        [Description("CR_CUSTOMER_MASTER_MC, CR_CUSTOMER_ATTRIB_V, CR_CUST_USER_DEF_FIELDS_MC -> spectrum/ar/1/customers")]
        public bool Enable { get; set; }
    }

    public class ContractConfig
    {
        [Description("CR_CONTRACT_MASTER, CR_CONTRACT_USR_FLDS_DET, PA_USER_FIELDS_SETUP_U_MC -> spectrum/ar/1/contracts")]
        public bool Enable { get; set; }
    }
}
