namespace Velrilin.Attachments.Vista.ms.v2
{
    public static partial class Constants
    {
        /// <summary>
        /// The form and source share one string, and the source must match
        /// invoice_batch_entries.Source.
        /// </summary>
        public static class invoice_batches
        {
            public const string FormName = "MS Invoice";
            public const string Source = "MS Invoice";
            public const string ObjectCacheEndpoint = "vista/ms/2/invoice_batches";
            public const string CacheChanges = "ms/2/data/invoice_batches";

            // ex: "MSTB";
            public const string TableName = "MSIB";

            /// <summary>
            /// This is the same clear procedure that ticket_batches uses.
            /// </summary>
            public const string BatchClearProcName = "bspMSBatchClear";
            public class Action
            {
                public const string PostEndpoint = "vista/ms/2/invoice_batches/post"; // note this is destructive
                /// <summary>
                /// Use upsert to stage changes, because post and cancel are marked as destructive.
                /// </summary>
                public const string UpsertEndpoint = "vista/ms/2/invoice_batches/upsert";
                public const string CancelEndpoint = "vista/ms/2/invoice_batches/cancel"; // note this is destructive

            }
        }


        /// <summary>
        /// The class name says invoice_batch_entries, but its paths use "inv_batch_entries".
        /// Callers use the class name while the service sees the path.
        /// </summary>
        public static class invoice_batch_entries
        {
            /// <summary>
            /// Must match invoice_batches.Source, because the entries belong to those batches.
            /// </summary>
            public const string Source = "MS Invoice";
            public const string ObjectCacheEndpoint = "vista/ms/2/inv_batch_entries";
            public const string CacheChanges = "ms/2/data/inv_batch_entries";

            /// <summary>
            /// The Viewpoint window name
            /// </summary>
            public const string FormName = "MSInvEdit";

            // ex: "MSTB";
            public const string TableName = "MSIB";
            /// <summary>
            /// Remove requires a TransType marking a delete and the primary key. Add has no such
            /// requirement shown.
            /// </summary>
            public class Action
            {
                /// <summary>
                /// Removes an invoice batch entry
                /// Special Requirements: TransType indicating deletion and referencing primary key
                /// </summary>
                public const string RemoveEndpoint = "vista/ms/2/inv_batch_entries/remove";
                

                /// <summary>
                /// Adds an invoice batch entry
                /// </summary>
                public const string AddEndpoint = "vista/ms/2/inv_batch_entries/add";

            
            }
        }
    }
}
