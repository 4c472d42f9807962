/*
 * Holds the GL module's endpoint strings, each object pairing a cache endpoint under vista/gl/2
 * with a cache-changes path under gl/2/data. Journal entry batches and their entries also name
 * their form, table and source. Only trans_batch_entries, trans_batches and transactions declare
 * actions.
 */
namespace Velrilin.Attachments.Vista.gl.v2
{
    public static class Constants
    {
        // Global constants
        public const string ApiRoot = "vista/gl/2";
        /// <summary>
        /// These are literal strings, not computed from ApiRoot, so any change to the root means
        /// editing each one.
        /// </summary>
        public const string CacheWriterName = "vista/gl/2 Cache Writer";
        public const string ActionProcessorName = "vista/gl/2 Action Processor";
        public const string CacheChangesRoot = "gl/2/data";

        //	URL Constants
        public static class account_parts
        {
            /// <summary>
            /// account_parts through report_categories are read-only lookups with no Action class.
            /// </summary>
            public const string ObjectCacheEndpoint = "vista/gl/2/account_parts";
            public const string CacheChanges = "gl/2/data/account_parts";
        }

        public static class chart_of_accounts
        {
            public const string ObjectCacheEndpoint = "vista/gl/2/chart_of_accounts";
            public const string CacheChanges = "gl/2/data/chart_of_accounts";
        }

        public static class company_parameters
        {
            public const string ObjectCacheEndpoint = "vista/gl/2/company_parameters";
            public const string CacheChanges = "gl/2/data/company_parameters";
        }

        public static class fiscal_years
        {
            public const string ObjectCacheEndpoint = "vista/gl/2/fiscal_years";
            public const string CacheChanges = "gl/2/data/fiscal_years";
        }

        public static class intercomp_accounts
        {
            public const string ObjectCacheEndpoint = "vista/gl/2/intercomp_accounts";
            public const string CacheChanges = "gl/2/data/intercomp_accounts";
        }

        public static class journals
        {
            public const string ObjectCacheEndpoint = "vista/gl/2/journals";
            public const string CacheChanges = "gl/2/data/journals";
        }

        public static class report_categories
        {
            public const string ObjectCacheEndpoint = "vista/gl/2/report_categories";
            public const string CacheChanges = "gl/2/data/report_categories";
        }

        public static class trans_batch_entries
        {
            public const string ObjectCacheEndpoint = "vista/gl/2/trans_batch_entries";
            public const string CacheChanges = "gl/2/data/trans_batch_entries";
            /// <summary>
            /// Entries name their form GLJE and share the table name GLDB with trans_batches.
            /// </summary>
            public const string MasterFormName = "GLJE";
            public const string TableName = "GLDB";

            public static class Action
            {
                public const string AddEndpoint = "vista/gl/2/trans_batch_entries/add";
                /// <summary>
                /// Three add routes sit side by side: add, add_many and add_many_v2, each a
                /// separate endpoint under trans_batch_entries.
                /// </summary>
                public const string AddManyEndpoint = "vista/gl/2/trans_batch_entries/add_many";
                public const string AddManyV2Endpoint = "vista/gl/2/trans_batch_entries/add_many_v2";
            }
        }

        public static class trans_batches
        {
            public const string ObjectCacheEndpoint = "vista/gl/2/trans_batches";
            public const string CacheChanges = "gl/2/data/trans_batches";
            /// <summary>
            /// Matches trans_batch_entries.TableName; the Source next to it is a label, not a path.
            /// </summary>
            public const string TableName = "GLDB";
            public const string Source = "GL Jrnl";

            public static class Action
            {
                public const string AddEndpoint = "vista/gl/2/trans_batches/add";
                /// <summary>
                /// Batches offer add and upsert as separate endpoints.
                /// </summary>
                public const string UpsertEndpoint = "vista/gl/2/trans_batches/upsert";
            }
        }

        public static class transactions
        {
            public const string ObjectCacheEndpoint = "vista/gl/2/transactions";
            public const string CacheChanges = "gl/2/data/transactions";

            public static class Action
            {
                /// <summary>
                /// refresh_cache is the only action of transactions and sits beside its read paths.
                /// </summary>
                public const string refresh_cache = "vista/gl/2/transactions/refresh_cache";
            }
        }
    }
}
