namespace Velrilin.Attachments.Vista.ms.v2
{

    public static partial class Constants
    {
        /// <summary>
        /// Constants for MSTicketCacheWriter
        /// </summary>
        public static class ticket_batch_entries
        {
            public const string ObjectCacheEndpoint = "vista/ms/2/ticket_batch_entries";
            public const string CacheChanges = "ms/2/data/ticket_batch_entries";

            /// <summary>
            /// The Viewpoint window name
            /// </summary>
            public const string FormName = "MSTicEntry";

            /// <summary>
            /// Surcharge lines use their own form, but they share the table and the remove endpoint
            /// with tickets.
            /// </summary>
            public const string FormNameSurcharge = "MSTicEntrySurcharges";

            // ex: "MSTB";
            public const string TableName = "MSTB";

            /// <summary>
            /// Surcharges are read through this view rather than a separate table name.
            /// </summary>
            public const string ViewNameSurcharges = "MSSurcharges";

            public static class Action
            {
                /// <summary>
                /// Removes a pay ticket line...could be a pay ticket or pay surcharge
                /// Special Requirements: TransType indicating deletion and referencing primary key
                /// </summary>
                public const string RemoveEndpoint = "vista/ms/2/ticket_batch_entries/remove";
                /// <summary>
                /// Add takes ticket lines into the same batch table that ticket_batches posts or
                /// cancels.
                /// </summary>
                public const string AddEndpoint = "vista/ms/2/ticket_batch_entries/add";
            }
        }
    }
}
