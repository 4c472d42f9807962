/*
 * Describes the settings for a cache writer over one API. A root object holds an Api group, and
 * that group holds one small class per data set. Each of those classes is an on/off flag, and the
 * invoices class also takes a month filter string. The classes only carry values, the attribute
 * text labels each entry, and nothing here reads the flags.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.CacheWriter
{
    public class ViewpointAR1CacheWriterConfig : CacheWriterConfig
    {
        /// <summary>
        /// api configuration
        /// </summary>
        [Title("Viewpoint/ar/1")]
        public Api ApiConfig { get; set; }

        public class CreditNotes
        {
            [Description("bARCN -> Viewpoint/ar/1/credit_notes")]
            public bool Enable { get; set; }
        }

        public class Customers
        {
            [Description("ARCM -> Viewpoint/ar/1/customers")]
            public bool Enable { get; set; }
        }

        public class DistributionCodes
        {
            [Description("ARMC -> Viewpoint/ar/1/distribution_codes")]
            public bool Enable { get; set; }
        }

        public class Invoices
        {
            [Description("bARTH, bARTL -> Viewpoint/ar/1/invoices")]
            public bool Enable { get; set; }

            /// <summary>
            /// The filter is kept as a free string. This class does no parsing or checking on it,
            /// so its format is not enforced here.
            /// </summary>
            [Description("Invoices Filter - Enter the Oldest Invoice Mth Value to populate in the System Interface Cache.  Ex 2018-01-01")]
            public string MthFilter { get; set; }
        }

        public class ReceivableTypes
        {
            [Description("bARRT -> Viewpoint/ar/1/receivable_types")]
            public bool Enable { get; set; }
        }

        public class Api
        {
            [Title("Credit Notes")]
            public CreditNotes CreditNotes { get; set; }

            [Title("Customers")]
            public Customers Customers { get; set; }

            [Title("Distribution Codes")]
            public DistributionCodes DistributionCodes { get; set; }

            [Title("Invoices")]
            public Invoices Invoices { get; set; }

            [Title("Receivable Types")]
            public ReceivableTypes ReceivableTypes { get; set; }
        }
    }
}
