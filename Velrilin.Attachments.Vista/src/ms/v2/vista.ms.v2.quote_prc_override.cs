/*
 * Gives the ms quote_prc_override table, cache endpoint, changes path, form name, and the add and
 * change action paths.
 */
namespace Velrilin.Attachments.Vista.ms.v2
{
    public static partial class Constants
    {
        /// <summary>
        /// Constants for MSQuotePrcOverrideCacheWriter
        /// </summary>
        public static class quote_prc_override
        {
            /// <summary>
            /// This member is called Table, where sibling classes use TableName, so reference it by
            /// this name.
            /// </summary>
            public const string Table = "MSMD";

            public const string ObjectCacheEndpoint = "vista/ms/2/quote_prc_override";
            public const string CacheChanges = "ms/2/data/quote_prc_override";

            /// <summary>
            /// The Viewpoint window name
            /// </summary>
            public const string FormName = "MSQuotePriceOverrides";

            /// <summary>
            /// These paths follow ObjectCacheEndpoint plus a verb, but they are written out in full
            /// and do not track edits to that field.
            /// </summary>
            public static class Action
            {
                public const string AddEndpoint = "vista/ms/2/quote_prc_override/add";
                public const string ChangeEndpoint = "vista/ms/2/quote_prc_override/change";
            }
        }
    }
}
