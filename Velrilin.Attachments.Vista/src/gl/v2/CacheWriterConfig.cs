/*
 * Defines the settings for the Vista GL v2 cache writer. There is one nested class per data
 * object, and each has an Enable switch whose Description names the source table behind it. The
 * constructor fills ApiConfig with empty sections, so every switch starts out false.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Vista.gl.v2
{
    public partial class CacheWriterConfig : ConfigBase
    {
        /// <summary>
        /// Pre-creates the sections so that a new config holds objects rather than nulls, and each
        /// Enable starts at the bool default of false.
        /// </summary>
        public CacheWriterConfig()
        {
            // The transactions section is not created here, so it stays null until it is set.
            // CacheWriter's null-conditional reads treat that as disabled, with null filters.
            ApiConfig = new Api
            {

                 account_parts = new account_parts(), chart_of_accounts = new chart_of_accounts(), company_parameters = new company_parameters(), fiscal_years = new fiscal_years(), intercomp_accounts = new intercomp_accounts(), journals = new journals(), report_categories = new report_categories(), trans_batch_entries = new trans_batch_entries(), trans_batches = new trans_batches(), 
            };
        }

        /// <summary>
        /// The title matches the pointer prefix used by every registered reader.
        /// </summary>
        [Title("vista/gl/2")]
        public Api ApiConfig {get;set;}
        
        public class account_parts
        {
            [Description("GLPD and GLPI -> vista/gl/2/account_parts")]
            public bool Enable { get; set; }
             }
        public class chart_of_accounts
        {
            [Description("GLAC -> vista/gl/2/chart_of_accounts")]
            public bool Enable { get; set; }
             }
        public class company_parameters
        {
            [Description("GLCO and HQCompanyProcess WHERE Mod = 'GL' -> vista/gl/2/company_parameters")]
            public bool Enable { get; set; }
             }
        public class fiscal_years
        {
            [Description("GLFY -> vista/gl/2/fiscal_years")]
            public bool Enable { get; set; }
             }
        public class intercomp_accounts
        {
            [Description("GLIA -> vista/gl/2/intercomp_accounts")]
            public bool Enable { get; set; }
             }
        public class journals
        {
            [Description("GLJR -> vista/gl/2/journals")]
            public bool Enable { get; set; }
             }
        public class report_categories
        {
            [Description("GLMajorCategory and GLMinorCategory -> vista/gl/2/report_categories")]
            public bool Enable { get; set; }
             }
        public class trans_batch_entries
        {
            [Description("GLDB -> vista/gl/2/trans_batch_entries")]
            public bool Enable { get; set; }
             }
        public class trans_batches
        {
            [Description("HQBC WHERE Source = 'GL Jrnl' -> vista/gl/2/trans_batches")]
            public bool Enable { get; set; }
             }
        /// <summary>
        /// The only section with settings beyond Enable. Both filters are plain strings handed to
        /// the transactions reader unparsed.
        /// </summary>
        public class transactions
        {
            [Description("GLDT -> vista/gl/2/transactions")]
            public bool Enable { get; set; }
            /// <summary>
            /// A blank or null value means no month limit is applied to history.
            /// </summary>
            [Description("Mth Filter - Enter the Mth value(Format: YYYY - MM - 01) to use in filtering historical data. Ex 2018-01-01:  All records with an Mth greater than or equal to the date provided will be maintained in the Velrilin Network Cache. If this setting is left blank then all records will be included")]
            public string MthFilter { get; set; }

            /// <summary>
            /// A comma-separated list such as "11111,22222,33333". Blank means every GL account is
            /// kept.
            /// </summary>
            [Description("Enter the table value(s) to use in filtering historical data. Ex “11111,22222.,33333” (no need for trailing white spaces). All records with a GL Account contained within the list provided will be maintained in theVelrilin Network Cache. If this setting is left blank then all records will be included.")]
            public string GLAcctFilter { get; set; }
             }
    }
}
