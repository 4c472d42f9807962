/*
 * Defines the settings model for the purchase-order cache writer: one nested class per cache, each
 * with an Enable switch and Description text naming the source tables and the vista/po/2 target.
 * The constructor fills ApiConfig with a fresh instance of every section, so each section is
 * present before any values are set, and every Enable starts false. The po_headers section also
 * holds the OrderDateFilter and LookBackFilter settings. Several other sections say in their
 * Description that they are limited by the OrderDate on po_headers. Title and Description
 * attributes supply the label and help text for each setting.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Velrilin.Attachments.Vista.shared.data_reader.filters;

namespace Velrilin.Attachments.Vista.po.v2
{
    public class CacheWriterConfig : ConfigBase
    {
        /// <summary>
        /// Allocates all nineteen sections, so code that reads ApiConfig.po_headers or any other
        /// section on a freshly constructed config never meets a null section. The order of the
        /// assignments differs from the declaration order and has no effect.
        /// </summary>
        public CacheWriterConfig()
        {
            ApiConfig = new Api()
            {
                category_discounts = new category_discounts(),
                change_orders = new change_orders(),
                co_batch_entries = new co_batch_entries(),
                co_batches = new co_batches(),
                company_parameters = new company_parameters(),
                compliances = new compliances(),
                po_batch_entries = new po_batch_entries(),
                po_batches = new po_batches(),
                po_distributions = new po_distributions(),
                po_headers = new po_headers(),
                po_lines = new po_lines(),
                purchase_orders = new purchase_orders(),
                receipt_bat_entries = new receipt_bat_entries(),
                receipt_batches = new receipt_batches(),
                receipts = new receipts(),
                vendor_materials = new vendor_materials(),
                shipping_locations = new shipping_locations(),
                pending_po_headers = new pending_po_headers(),
                pending_po_lines = new pending_po_lines()
            };
        }

        /// <summary>
        /// The title matches the vista/po/2 prefix that every section's Description uses for its
        /// target path.
        /// </summary>
        [Title("vista/po/2")]
        public Api ApiConfig { get; set; }

        public class category_discounts
        {
            [Description("POVC, and POJC -> vista/po/2/category_discounts")]
            public bool Enable { get; set; }
        }

        public class change_orders
        {
            [Description("POCD -> vista/po/2/change_orders Note: This data cache is filtered by the OrderDate value on po_headers.")]
            public bool Enable { get; set; }
            
            /// <summary>
            /// change_orders carries this second boolean beside Enable, labelled Scoped Cache
            /// Writes; like Enable it defaults to false.
            /// </summary>
            [Description("Scoped Cache Writes")]
            public bool BasedOnPoHeaders { get; set; }
        }

        public class co_batch_entries
        {
            [Description("POCB -> vista/po/2/co_batch_entries")]
            public bool Enable { get; set; }
        }

        /// <summary>
        /// co_batches and po_batches both read HQBC and differ only by the Source value in their
        /// Description; receipt_batches names HQBC with no Source condition.
        /// </summary>
        public class co_batches
        {
            [Description("HQBC WHERE Source = 'PO Change' -> vista/po/2/co_batches")]
            public bool Enable { get; set; }
        }

        public class company_parameters
        {
            [Description("POCO, POCOJCCT, and POCOSMCT -> vista/po/2/company_parameters")]
            public bool Enable { get; set; }
        }

        public class compliances
        {
            [Description("POCT -> vista/po/2/category_discounts Note: This data cache is filtered by the OrderDate value on po_headers.")]
            public bool Enable { get; set; }
        }

        public class po_batch_entries
        {
            [Description("POHB -> vista/po/2/po_batch_entries")]
            public bool Enable { get; set; }
        }

        public class po_batches
        {
            [Description("HQBC WHERE Source = 'PO Entry' -> vista/po/2/po_batches")]
            public bool Enable { get; set; }
        }

        public class po_distributions
        {
            [Description("POItemLine -> vista/po/2/po_distributions Note: This data cache is filtered by the OrderDate value on po_headers.")]
            public bool Enable { get; set; }
        }

        /// <summary>
        /// The two pending sections read the POPendingPurchaseOrder tables, and their Descriptions,
        /// unlike the one for po_lines, mention no OrderDate filtering.
        /// </summary>
        public class pending_po_headers
        {
            [Description("POPendingPurchaseOrder -> vista/po/2/pending_po_headers")]
            public bool Enable { get; set; }
        }

        public class pending_po_lines
        {
            [Description("POPendingPurchaseOrderItem -> vista/po/2/pending_po_lines")]
            public bool Enable { get; set; }
        }

        /// <summary>
        /// po_headers is the only section with both a date filter and a lookback filter. The
        /// Descriptions of change_orders, compliances, po_distributions, po_lines and receipts all
        /// say they follow the OrderDate filtering set here.
        /// </summary>
        public class po_headers
        {
            [Description("POHD -> vista/po/2/po_headers")]
            public bool Enable { get; set; }

            /// <summary>
            /// Kept as a string rather than a date, so any format check or parsing happens wherever
            /// the value is read; the Description gives a year-month-day example and treats a blank
            /// value as no filter.
            /// </summary>
            [Description("OrderDate Filter - Enter the Order Date value to use in filtering historical data.  Ex 2018-01-01.  All records with an Order Date greater than the date provided will be maintained in the Velrilin Network Cache. If this setting is left blank then all records will be included.")]
            public string OrderDateFilter { get; set; }
            
            /// <summary>
            /// StringEnumConverter makes Json.NET write and read this enum by member name instead
            /// of by its numeric value; per its Description, a lookback set here overrides
            /// OrderDateFilter.
            /// </summary>
            [Description("Lookback Period - This lookback filter takes precedence over the date-based OrderDate Filter")]
            [JsonConverter(typeof(StringEnumConverter))]
            public LookbackPeriod LookBackFilter { get; set; }
        }

        public class po_lines
        {
            [Description("POIT -> vista/po/2/po_lines Note: This data cache is filtered by the OrderDate value on po_headers.")]
            public bool Enable { get; set; }
        }

        /// <summary>
        /// purchase_orders reads the same POHD table as po_headers and has its own OrderDateFilter,
        /// but no lookback setting.
        /// </summary>
        public class purchase_orders
        {
            [Description("POHD -> vista/po/2/purchase_orders")]
            public bool Enable { get; set; }

            [Description("OrderDate Filter - Enter the Order Date value to use in filtering historical data.  Ex 2018-01-01.  All records with an Order Date greater than the date provided will be maintained in the Velrilin Network Cache. If this setting is left blank then all records will be included.")]
            public string OrderDateFilter { get; set; }

        }

        public class receipt_bat_entries
        {
            [Description("PORB -> vista/po/2/receipt_bat_entries")]
            public bool Enable { get; set; }
        }

        public class receipt_batches
        {
            [Description("HQBC -> vista/po/2/receipt_batches")]
            public bool Enable { get; set; }
        }

        public class receipts
        {
            [Description("PORD -> vista/po/2/receipts Note: This data cache is filtered by the OrderDate value on po_headers.")]
            public bool Enable { get; set; }
        }

        public class vendor_materials
        {
            [Description("POVM -> vista/po/2/vendor_materials")]
            public bool Enable { get; set; }
        }

        public class shipping_locations
        {
            [Description("POSL -> vista/po/2/shipping_locations")]
            public bool Enable { get; set; }
        }

        /// <summary>
        /// Api groups the sections; each property is named after its own nested type and carries a
        /// Title used as its display label.
        /// </summary>
        public class Api
        {
           
            [Title("Category Discounts")]
            public category_discounts category_discounts { get; set; }
            
            [Title("Change Orders")]
            public change_orders change_orders { get; set; }
            
            [Title("Change Order Batch Entries")]
            public co_batch_entries co_batch_entries { get; set; }
            
            [Title("Change Order Batches")]
            public co_batches co_batches { get; set; }

            [Title("Company Parameters")]
            public company_parameters company_parameters { get; set; }
            
            [Title("Compliances")]
            public compliances compliances { get; set; }
            
            [Title("PO Batch Entries")]
            public po_batch_entries po_batch_entries { get; set; }

            [Title("PO Distributions")]
            public po_distributions po_distributions { get; set; }

            [Title("PO Headers")]
            public po_headers po_headers { get; set; }

            [Title("PO Lines")]
            public po_lines po_lines { get; set; }

            [Title("PO Batches")]
            public po_batches po_batches { get; set; }

            [Title("Purchse Orders")]
            public purchase_orders purchase_orders { get; set; }

            [Title("Receipt Batch Entries")]
            public receipt_bat_entries receipt_bat_entries { get; set; }

            [Title("Receipt Batches")]
            public receipt_batches receipt_batches { get; set; }

            [Title("Receipts")]
            public receipts receipts { get; set; }

            [Title("Vendor Materials")]
            public vendor_materials vendor_materials { get; set; }

            [Title("Shipping Locations")]
            public shipping_locations shipping_locations { get; set; }

            [Title("Pending PO Headers")]
            public pending_po_headers pending_po_headers { get; set; }

            [Title("Pending PO Details")]
            public pending_po_lines pending_po_lines { get; set; }

        }
    }
}
