/*
 * Defines the settings for the accounts-payable cache writer: one ApiConfig section holding
 * fourteen sub-sections, each with a single Enable flag. ApCacheWriter reads each flag to decide
 * whether the matching "spectrum/ap/1/..." object is uploaded. The constructor fills in every
 * sub-section, so a default instance has no null members and every flag is false, meaning nothing
 * is uploaded until a flag is set. Title and Description attributes label the sections, and each
 * Description lists the sources that feed the pointer named after its arrow.
 */
using System.Xml.Serialization;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1
{
    /// <summary>
    /// Derives from ConfigBase and is the settings type that ApCacheWriter passes to its base
    /// class.
    /// </summary>
    public class ApCacheWriterConfig : ConfigBase
    {
        /// <summary>
        /// Creating every sub-config here means a freshly constructed instance reports false for
        /// each flag instead of holding a null section. ApCacheWriter's ?. chains cover the case
        /// where a loaded value replaces one of these with null.
        /// </summary>
        public ApCacheWriterConfig()
        {
            ApiConfig = new Api
            {
                ScHeadersConfig = new ScHeadersConfig(),
                ScDetailsConfig = new ScDetailsConfig(),
                VendorsConfig = new VendorsConfig(),
                VendorContactsConfig = new VendorContactsConfig(),
                UseTaxesConfig = new UseTaxesConfig(),
                ApprovalInvoicesConfig = new ApprovalInvoicesConfig(),
                UnpostedInvoicesConfig = new UnpostedInvoicesConfig(),
                PostedInvoicesConfig = new PostedInvoicesConfig(),
                PaidInvoicesConfig = new PaidInvoicesConfig(),
                RejectedInvoicesConfig = new RejectedInvoicesConfig(),
                SubcontractConfig = new SubcontractConfig(),
                EPaymentsReturnConfig = new EPaymentsReturnConfig(),
                PaymentsConfig = new PaymentsConfig(),
                ScChangeOrdersConfig = new ScChangeOrdersConfig()
            };
        }

        /// <summary>
        /// The title text matches the pointer prefix that every object in this section is stored
        /// under.
        /// </summary>
        [Title("spectrum/ap/1")]
        public Api ApiConfig { get; set; }
    }

    /// <summary>
    /// One property per data object, named to match the Config.ApiConfig.XConfig paths
    /// ApCacheWriter reads; renaming a property here breaks those reads at compile time.
    /// </summary>
    public class Api
    {
        [Title("Subcontract Headers")]
        public ScHeadersConfig ScHeadersConfig { get; set; }

        [Title("Subcontract Details")]
        public ScDetailsConfig ScDetailsConfig { get; set; }

        [Title("Vendors")]
        public VendorsConfig VendorsConfig { get; set; }

        [Title("VendorContacts")]
        public VendorContactsConfig VendorContactsConfig { get; set; }

        [Title("Use Taxes")]
        public UseTaxesConfig UseTaxesConfig { get; set; }

        [Title("Approval Invoices")]
        public ApprovalInvoicesConfig ApprovalInvoicesConfig { get; set; }

        [Title("Unposted Invoices")]
        public UnpostedInvoicesConfig UnpostedInvoicesConfig { get; set; }

        [Title("Posted Invoices")]
        public PostedInvoicesConfig PostedInvoicesConfig { get; set; }

        [Title("Paid Invoices")]
        public PaidInvoicesConfig PaidInvoicesConfig { get; set; }

        [Title("Rejected Invoices")]
        public RejectedInvoicesConfig RejectedInvoicesConfig { get; set; }

        [Title("Subcontract")]
        public SubcontractConfig SubcontractConfig { get; set; }

        [Title("EPayments Return")]
        public EPaymentsReturnConfig EPaymentsReturnConfig { get; set; }

        [Title("Payments")]
        public PaymentsConfig PaymentsConfig { get; set; }

        [Title("Subcontract Change Orders")]
        public ScChangeOrdersConfig ScChangeOrdersConfig { get; set; }
    }

    /// <summary>
    /// Every sub-config class holds just one bool, so each object can only be switched on or off as
    /// a whole.
    /// </summary>
    public class ScHeadersConfig
    {
        /// <summary>
        /// Description format: source names, then "-&gt;", then the pointer that the object is
        /// registered under in ApCacheWriter.
        /// </summary>
        [Description("VN_SUBCONTRACT_MC, AP_SUBCONTRACT_USER_FIELDS_MC, PA_USER_FIELDS_SETUP_U_MC -> spectrum/ap/1/sc_headers")]
        public bool Enable { get; set; }
    }

    public class ScDetailsConfig
    {
        [Description("VN_SUBCONTRACT_PHASE -> spectrum/ap/1/sc_details")]
        public bool Enable { get; set; }
    }

    public class VendorsConfig
    {
        [Description("VN_VENDOR_MASTER_MC, VN_VENDOR_USER_DEF_FIELDS, PA_USER_FIELDS_SETUP_U_MC -> spectrum/ap/1/vendors")]
        public bool Enable { get; set; }
    }

    public class VendorContactsConfig
    {
        [Description("VN_VENDOR_CONTACTS_MC, PA_CONTACTS_MASTER, PA_CONTACTS_PHONE, PA_PHONE_MASTER, PA_CONTACTS_ADDRESS, PA_ADDRESS_MASTER, PA_CONTACT_ATTRIB -> spectrum/ap/1/vendor_contacts")]
        public bool Enable { get; set; }
    }

    public class UseTaxesConfig
    {
        [Description("VN_USE_TAX_MASTER_MC -> spectrum/ap/1/use_taxes")]
        public bool Enable { get; set; }
    }

    public class ApprovalInvoicesConfig
    {
        [Description("VN_INVOICE_APPROVAL_HDR_MC, VN_INVOICE_APPROVAL_DET_MC, VN_UNAPP_USER_FIELDS_DET_MC -> spectrum/ap/1/approval_invoices")]
        public bool Enable { get; set; }
    }

    public class UnpostedInvoicesConfig
    {
        [Description("VN_INVOICE_TRAN_HEADER_MC, VN_INVOICE_TRAN_DETAIL_MC, VN_INVOICE_USER_FIELDS_DET_MC -> spectrum/ap/1/unposted_invoices")]
        public bool Enable { get; set; }
    }

    public class PostedInvoicesConfig
    {
        [Description("VN_OPEN_ITEMS_MC, VN_GL_DISTRIBUTION_HEADER_MC, VN_GL_DISTRIBUTION_DETAIL_MC -> spectrum/ap/1/posted_invoices")]
        public bool Enable { get; set; }
    }

    public class PaidInvoicesConfig
    {
        [Description("VN_PAYMENT_HISTORY_MC, VN_GL_DISTRIBUTION_HEADER_MC, VN_GL_DISTRIBUTION_DETAIL_MC -> spectrum/ap/1/paid_invoices")]
        public bool Enable { get; set; }
    }

    public class RejectedInvoicesConfig
    {
        [Description("VN_REJECTED_INVOICES_MC -> spectrum/ap/1/rejected_invoices")]
        public bool Enable { get; set; }
    }

    public class SubcontractConfig
    {
        [Description("VN_SUBCONTRACT_MC, VN_SUBCONTRACT_PHASE_MC, VN_SUBONTRACT_USR_FIELDS -> spectrum/ap/1/subcontract")]
        public bool Enable { get; set; }
    }

    /// <summary>
    /// Its description names epay_return, the same pointer ApCacheWriter registers, not the
    /// epayments_return namespace name.
    /// </summary>
    public class EPaymentsReturnConfig
    {
        [Description("VN_EPAYMENTS_RETURN_DATA_MC -> spectrum/ap/1/epay_return")]
        public bool Enable { get; set; }
    }
    /// <summary>
    /// Payments and PaidInvoices list the same first source but feed different pointers, which
    /// ApCacheWriter keys with different resolvers.
    /// </summary>
    public class PaymentsConfig
    {
        [Description("VN_PAYMENT_HISTORY_MC -> spectrum/ap/1/payments")]
        public bool Enable { get; set; }
    }

    /// <summary>
    /// The last flag; ApCacheWriter keys this object with its own six-field resolver.
    /// </summary>
    public class ScChangeOrdersConfig
    {
        [Description("VN_CHNG_REQ_SUB_HDR_MC, VN_CHNG_REQ_SUB_DET_MC -> spectrum/ap/1/sc_change_orders")]
        public bool Enable { get; set; }
    }
}
