/*
 * Defines the CacheWriter settings: one Enable flag per cached data object pointer, each in its
 * own small class under ApiConfig. CacheWriter reads ApiConfig, then the property, then Enable for
 * each reader it registers, so renaming a property here means changing that read too. Every flag
 * defaults to false.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Vista.ms.v2
{
    public class CacheWriterConfig : ConfigBase
    {
        public CacheWriterConfig()
        {
            // Creates eight of the nine groups; ticket_batch_entries stays null, and CacheWriter's
            // ?. chain treats a null group as disabled.
            ApiConfig = new Api()
            {
                quotes = new quotes(),
                quote_prc_override = new quote_prc_override(),
                ticket_batches = new ticket_batches(),
                invoice_batches = new invoice_batches(),
                inv_batch_entries = new invoice_batch_entries(),
                tickets = new tickets(),
                company_parameters = new company_parameters(),
                invoices = new invoices()
            };
        }

        [Title("vista/ms/2")]
        public Api ApiConfig { get; set; }

        /// <summary>
        /// Each Description lists names before the arrow and a pointer after it. CacheWriter does
        /// not use this text; it sets the pointer in code.
        /// </summary>
        public class quotes
        {
            [Description("MSQH, MSQD -> vista/ms/2/quotes")]
            public bool Enable { get; set; }
        }

        public class quote_prc_override
        {
            [Description("MSMD -> vista/ms/2/quote_prc_overrides")]
            public bool Enable { get; set; }
        }

        public class ticket_batches
        {
            [Description("HQBC -> vista/ms/2/ticket_batches")]
            public bool Enable { get; set; }
        }

        public class invoice_batches
        {
            [Description("HQBC -> vista/ms/2/invoice_batches")]
            public bool Enable { get; set; }
        }

        public class invoice_batch_entries
        {
            [Description("HQBC -> vista/ms/2/inv_batch_entries")]
            public bool Enable { get; set; }
        }

        public class ticket_batch_entries
        {
            [Description("MSTB, MSSurcharges -> vista/ms/2/ticket_batch_entries")]
            public bool Enable { get; set; }
        }

        public class tickets
        {
            [Description("MSTD -> vista/ms/2/tickets")]
            public bool Enable { get; set; }
        }

        public class invoices
        {
            [Description("MSIH -> vista/ms/2/invoices")]
            public bool Enable { get; set; }
        }
        public class company_parameters
        {
            [Description("MSCO -> vista/ms/2/company_parameters")]
            public bool Enable { get; set; }
        }


        /// <summary>
        /// The entry group's property and type names differ: inv_batch_entries is of type
        /// invoice_batch_entries, and CacheWriter reads it by the property name.
        /// </summary>
        public class Api
        {

            [Title("Quote Price Overrides")]
            public quote_prc_override quote_prc_override { get; set; }

            [Title("Quotes")]
            public quotes quotes { get; set; }

            [Title("Ticket Batches")]
            public ticket_batches ticket_batches { get; set; }

            [Title("Invoice Batches")]
            public invoice_batches invoice_batches { get; set; }

            [Title("Invoice Batch Entries")]
            public invoice_batch_entries inv_batch_entries { get; set; }

            [Title("Ticket Batch Entries")]
            public ticket_batch_entries ticket_batch_entries { get; set; }

            [Title("Tickets")]
            public tickets tickets { get; set; }

            [Title("Invoices")]
            public invoices invoices { get; set; }

            [Title("Company Parameters")]
            public company_parameters company_parameters { get; set; }
        }
    }
}
