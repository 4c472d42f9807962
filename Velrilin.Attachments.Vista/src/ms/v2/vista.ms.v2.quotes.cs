/*
 * Defines constants for ms Quotes: the cache endpoint, changes path, form and table names, and add
 * and change paths for both quotes and their details. A separate QuoteDetails class carries the
 * detail form and table names.
 */
namespace Velrilin.Attachments.Vista.ms.v2
{
    public static partial class Constants
    {
        /// <summary>
        /// Constants for MSQuoteCacheWriter
        /// </summary>
        public static class Quotes
        {
            public const string ObjectCacheEndpoint = "vista/ms/2/quotes";
            public const string CacheChanges = "ms/2/data/quotes";

            /// <summary>
            /// The Viewpoint window name
            /// </summary>
            public const string FormName = "MSQuote";

            // ex: "MSTB";
            public const string TableName = "MSQH";

            public static class Action
            {
                public const string AddEndpoint = "vista/ms/2/quotes/add";
                public const string ChangeEndpoint = "vista/ms/2/quotes/change";
                /// <summary>
                /// Detail actions live under the quotes path, because QuoteDetails declares no
                /// endpoint of its own.
                /// </summary>
                public const string AddDetailEndpoint = "vista/ms/2/quotes/add_detail";
                public const string ChangeDetailEndpoint = "vista/ms/2/quotes/change_detail";
            }
        }



        /// <summary>
        /// This class sits beside Quotes rather than inside it, so it is reached as
        /// Constants.QuoteDetails.
        /// </summary>
        public static class QuoteDetails
        {
            public const string FormName = "MSQuoteDetail";
            public const string TableName = "MSQD";
        }
    }
}
