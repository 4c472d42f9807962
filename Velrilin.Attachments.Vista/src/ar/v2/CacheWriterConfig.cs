/*
 * Holds the settings that choose which Vista AR v2 objects CacheWriter uploads, with one section
 * per object, each with an Enable flag. The constructor creates every section up front, so a
 * freshly built config reads as all uploads disabled rather than as nulls. transaction_lines adds
 * a month filter string. Title and Description attributes label each setting in the schema, and
 * each description names the source table feeding its pointer.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Vista.ar.v2
{
    /// <summary>
    /// Derives from ConfigBase, while ActionProcessorConfig derives from a queued-handler config
    /// base.
    /// </summary>
    public class CacheWriterConfig : ConfigBase
    {
        [Title("vista/ar/2")]
        public Api ApiConfig { get; set; }

        /// <summary>
        /// Filling every section here means CacheWriter's ?. fallbacks matter only if
        /// deserialization later replaces a section with null.
        /// </summary>
        public CacheWriterConfig()
        {
            // All ten sections must be listed here; a section added to Api but left out of this
            // list starts out null.
            ApiConfig = new Api
            {
                
                batch_entries = new batch_entries(),
                
                batch_entry_lines = new batch_entry_lines(),
                
                batches = new batches(),
                company_parameters = new company_parameters(),
                credit_notes  = new credit_notes(),
                customers = new customers(),
                distribution_codes = new distribution_codes(),
                receivable_types = new receivable_types(),
                transactions = new transactions(),
                transaction_lines = new transaction_lines()
            };


        }

        public class batch_entries
        {
            [Description("ARBH -> vista/ar/2/batch_entries")]
            public bool Enable { get; set; }
        }

        public class batch_entry_lines
        {
            [Description("ARBL -> vista/ar/2/batch_entry_lines")]
            public bool Enable { get; set; }
        }

        /// <summary>
        /// The description is the only place in the shown code that records the Source filter for
        /// this object.
        /// </summary>
        public class batches
        {
            [Description("HQBC where Source = 'AR Invoice' OR Source = 'AR Receipt' -> vista/ar/2/batches")]
            public bool Enable { get; set; }
        }
        public class company_parameters
        {
            [Description("ARCO -> vista/ar/2/company_parameters")]
            public bool Enable { get; set; }
        }
        public class credit_notes
        {
            [Description("ARCN -> vista/ar/2/credit_notes")]
            public bool Enable { get; set; }
        }
        public class customers
        {
            [Description("ARCM -> vista/ar/2/customers")]
            public bool Enable { get; set; }
        }
        public class distribution_codes
        {
            [Description("ARMC -> vista/ar/2/distribution_codes")]
            public bool Enable { get; set; }
        }
        public class receivable_types
        {
            [Description("ARRT -> vista/ar/2/receivable_types")]
            public bool Enable { get; set; }
        }

        public class transactions
        {
            [Description("ARTH -> vista/ar/2/transactions")]
            public bool Enable { get; set; }
        }

        /// <summary>
        /// The only section with more than an Enable flag; CacheWriter passes both values into the
        /// transaction_lines reader config.
        /// </summary>
        public class transaction_lines
        {
            [Description("ARTL -> vista/ar/2/transaction_lines")]
            public bool Enable { get; set; }

            /// <summary>
            /// Left as null by default; CacheWriter turns null into string.Empty before handing it
            /// to the reader.
            /// </summary>
            [Description("Mth Filter - Enter the Mth value (Format: YYYY-MM-01) to use in filtering historical data. Ex 2018-01-01:  All records with an Mth greater than or equal to the date provided will be maintained in the Velrilin Network Cache. If this setting is left blank then all records will be included")]
            public string MthFilter { get; set; }

        }


        /// <summary>
        /// Property names mirror the section class names, and CacheWriter reads each of them by
        /// that name, so renaming one requires changing both places.
        /// </summary>
        public class Api
        {
            [Title("Batch Entries")]
            public batch_entries batch_entries { get; set; }
            [Title("Batch Entry Lines")]
            public batch_entry_lines batch_entry_lines { get; set; }
            [Title("Batch Process")]
            public batches batches { get; set; }
            [Title("Company Parameters")]
            public company_parameters company_parameters { get; set; }
            [Title("Credit Notes")]
            public credit_notes credit_notes { get; set; }
            [Title("Customers")]
            public customers customers { get; set; }
            [Title("Misc Distribution Codes")]
            public distribution_codes distribution_codes { get; set; }
            [Title("Receivable Types")]
            public receivable_types receivable_types { get; set; }
            [Title("Transactions")]
            public transactions transactions { get; set; }
            [Title("TransactionLines")]
            public transaction_lines transaction_lines { get; set; }
        }
    }
}
