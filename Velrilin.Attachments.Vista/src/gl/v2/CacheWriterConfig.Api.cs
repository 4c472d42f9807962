/*
 * Groups one settings section per GL v2 data object under the service's ApiConfig. The Title
 * attributes give each section the label the config schema shows.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Vista.gl.v2
{
    public partial class CacheWriterConfig
    {
        /// <summary>
        /// The property names match the "vista/gl/2/..." pointer suffixes that CacheWriter reads
        /// through Config.ApiConfig.
        /// </summary>
        public class Api
        {
                [Title("Account Parts")]
                public account_parts account_parts { get; set; }
                                [Title("Chart of Accounts")]
                public chart_of_accounts chart_of_accounts { get; set; }
                                [Title("Company Parameters")]
                public company_parameters company_parameters { get; set; }
                                [Title("Fiscal Years")]
                public fiscal_years fiscal_years { get; set; }
                                [Title("Intercompany Accounts")]
                public intercomp_accounts intercomp_accounts { get; set; }
                                [Title("Journals")]
                public journals journals { get; set; }
                                [Title("Report Categories")]
                public report_categories report_categories { get; set; }
                                [Title("Transaction Batch Entries")]
                public trans_batch_entries trans_batch_entries { get; set; }
                                [Title("Transaction Batches")]
                public trans_batches trans_batches { get; set; }
                                /// <summary>
                                /// This section carries the two history filters as well as Enable.
                                /// </summary>
                                [Title("Transactions")]
                public transactions transactions { get; set; }
                        }}
}
