/*
 * Defines the settings model for the AP version 2 cache writer: one nested section class per data
 * object, each holding an Enable flag, all grouped under an Api container exposed as ApiConfig.
 * CacheWriter reads ApiConfig.<section>.Enable for each object to decide whether that object is
 * uploaded. The Description attributes name the source tables and the target pointer for each
 * section, and the Title attributes give display names for the schema. The invoices section also
 * carries a MthFilter string.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Vista.ap.v2
{
    public class CacheWriterConfig : ConfigBase
    {
        /// <summary>
        /// Every section is created here, so a freshly constructed config has no null sections.
        /// Because bool defaults to false, every object starts disabled. A section added to Api but
        /// left out of this list stays null, and CacheWriter's == true check then treats it as
        /// disabled.
        /// </summary>
        public CacheWriterConfig()
        {
            ApiConfig = new Api
            {
                company_parameters = new company_parameters(),
                inv_batch_entries = new inv_batch_entries(),
                inv_batches = new inv_batches(),
                invoices = new invoices(),
                invoice_holds = new invoice_holds(),
                invoice_line_details = new invoice_line_details(),
                pay_batches = new pay_batches(),
                pay_categories = new pay_categories(),
                pay_types = new pay_types(),
                payment_histories = new payment_histories(),
                rel_retainage_batch = new rel_retainage_batch(),
                unapproved_invoices = new unapproved_invoices(),
                vendor_compliances = new vendor_compliances(),
                vendor_holds = new vendor_holds(),
                vendors = new vendors(),
                rel_ret_bat_entries = new rel_ret_bat_entries(),
                pay_batch_entries = new pay_batch_entries()
            }; 
        }

        /// <summary>
        /// Labels this group in the config schema. The property is settable, so assigning a new Api
        /// value can bring back null sections, which CacheWriter treats as disabled.
        /// </summary>
        [Title("vista/ap/2")]
        public Api ApiConfig { get; set; }

        /// <summary>
        /// Every section class has this shape: an Enable flag that CacheWriter copies into
        /// UploadObject for the reader with the same name.
        /// </summary>
        public class company_parameters
        {
            [Description("APCO -> vista/ap/2/company_paramters")]
            public bool Enable { get; set; }
        }
        
        public class inv_batch_entries
        {
            [Description("APHB, and APLB -> vista/ap/2/inv_batch_entries")]
            public bool Enable { get; set; }
        }

        public class inv_batches
        {
            [Description("HQBC where Source = 'AP Entry' -> vista/ap/2/inv_batches")]
            public bool Enable { get; set; }
        }

        public class invoices
        {
            [Description("APTH, and APTL -> vista/ap/2/invoices")]
            public bool Enable { get; set; }

            /// <summary>
            /// Held as a raw string; nothing in this class parses it or checks it against the
            /// YYYY-MM-01 format given in the description.
            /// </summary>
            [Description(@"Mth Filter - Enter the Mth value (Format: YYYY-MM-01) to use in filtering historical data. Ex 2018-01-01:  All records with an Mth greater than or equal to the date provided will be maintained in the Velrilin Network Cache. If this setting is left blank then no records will be included")]
            public string MthFilter { get; set; }
        }

        public class invoice_holds
        {
            [Description("APCo -> vista/ap/2/invoice_holds")]
            public bool Enable { get; set; }
        }

        public class invoice_line_details
        {
            [Description("APTD -> vista/ap/2/invoice_line_details")]
            public bool Enable { get; set; }
        }

        public class pay_batches
        {
            [Description("HQBC where Source = 'AP Payment' -> vista/ap/2/pay_batches")]
            public bool Enable { get; set; }
        }

        public class pay_categories
        {
            [Description("APPC -> vista/ap/2/pay_categories")]
            public bool Enable { get; set; }
        }

        public class pay_types
        {
            [Description("APPT -> vista/ap/2/pay_types")]
            public bool Enable { get; set; }
        }


        public class payment_histories
        {
            [Description("APPH, and APPD -> vista/ap/2/payment_histories")]
            public bool Enable { get; set; }
        }

        public class rel_retainage_batch
        {
            [Description("HQBC -> vista/ap/2/rel_retainage_batches")]
            public bool Enable { get; set; }
        }
        
        public class rel_ret_bat_entries
        {
            [Description("APReleaseRetention -> vista/ap/2/rel_ret_bat_entries")]
            public bool Enable { get; set; }
        }

        public class unapproved_invoices
        {
            [Description("APUI, APUR, APUL, and APUR -> vista/ap/2/unapproved_invoices")]
            public bool Enable { get; set; }
        }

        public class vendor_compliances
        {
            [Description("APVC -> vista/ap/2/vendor_compliances")]
            public bool Enable { get; set; }
        }

        public class vendor_holds
        {
            [Description("APVH -> vista/ap/2/vendor_holds")]
            public bool Enable { get; set; }
        }

        public class vendors
        {
            [Description("APVM, and APAA -> vista/ap/2/vendors")]
            public bool Enable { get; set; }
        }
        public class pay_batch_entries
        {
            [Description("APPB and APTB -> vista/ap/2/pay_batch_entries")]
            public bool Enable { get; set; }
        }
        /// <summary>
        /// These property names are the ones CacheWriter reaches through Config.ApiConfig, so
        /// renaming one means changing the matching registration as well. Each property shares its
        /// name with its class, which C# allows because the property lives inside a different type.
        /// </summary>
        public class Api
        {
            [Title("Company Parameters")]
            public company_parameters company_parameters { get; set; }

            [Title("Invoice Batch Entries")]
            public inv_batch_entries inv_batch_entries { get; set; }

            [Title("Invoice Batches")]
            public inv_batches inv_batches { get; set; }

            [Title("Invoices")]
            public invoices invoices { get; set; }

            [Title("Invoice Holds")]
            public invoice_holds invoice_holds { get; set; }

            [Title("Invoice Line Details")]
            public invoice_line_details invoice_line_details { get; set; }

            [Title("Pay Batches")]
            public pay_batches pay_batches { get; set; }

            [Title("Pay Categories")]
            public pay_categories pay_categories { get; set; }

            [Title("Pay Types")]
            public pay_types pay_types { get; set; }
            
            [Title("Payment Histories")]
            public payment_histories payment_histories { get; set; }

            [Title("Release Retainage Batch")]
            public rel_retainage_batch rel_retainage_batch { get; set; }
            
            [Title("Release Retainage Batch Entry")]
            public rel_ret_bat_entries rel_ret_bat_entries { get; set; }

            [Title("Unapproved Invoices")]
            public unapproved_invoices unapproved_invoices { get; set; }

            [Title("Vendor Compliances")]
            public vendor_compliances vendor_compliances { get; set; }

            [Title("Vendor Holds")]
            public vendor_holds vendor_holds { get; set; }

            [Title("Vendors")]
            public vendors vendors { get; set; }
            /// <summary>
            /// Like every other section, this one is also created in the constructor.
            /// </summary>
            [Title("Payment Posting Batch Entry")]
            public pay_batch_entries pay_batch_entries { get; set; }

        }
    }
}
