/*
 * Defines the ms API root, cache writer and action processor names, and cache-changes root. It
 * also holds the ticket_batches form, source, endpoints, table name, batch-clear procedure name,
 * and the post, upsert and cancel action paths.
 */
namespace Velrilin.Attachments.Vista.ms.v2
{
    public static partial class Constants
    {
        /// <summary>
        /// These four root values are declared only in this part of the partial class. Endpoint
        /// strings elsewhere repeat the prefix as literals, so changing the root does not move
        /// them.
        /// </summary>
        public const string ApiRoot = "vista/ms/2";

        public const string CacheWriterName = "vista/ms/2 Cache Writer";
        public const string ActionProcessorName = "vista/ms/2 Action Processor";
        public const string CacheChangesRoot = "ms/2/data";

        public static class ticket_batches
        {
            /// <summary>
            /// The Viewpoint window name
            /// </summary>
            public const string FormName = "MS Tickets";
            public const string Source = "MS Tickets";
            public const string ObjectCacheEndpoint = "vista/ms/2/ticket_batches";
            public const string CacheChanges = "ms/2/data/ticket_batches";

            // ex: "MSTB";
            public const string TableName = "MSTB";

            /// <summary>
            /// This is the same procedure name as invoice_batches.BatchClearProcName, held as a
            /// separate literal.
            /// </summary>
            public const string BatchClearProcName = "bspMSBatchClear";
            public class Action
            {
                public const string PostEndpoint = "vista/ms/2/ticket_batches/post"; // note this is destructive
                public const string UpsertEndpoint = "vista/ms/2/ticket_batches/upsert";
                public const string CancelEndpoint = "vista/ms/2/ticket_batches/cancel"; // note this is destructive

            }
        }

    }
}
