/*
 * Groups the string constants for ap inv_batch_entries: header and line form names, the
 * object-cache endpoint, the cache-changes path, a table name, and the action paths. Every action
 * path starts with ObjectCacheEndpoint plus a slash, but it is written out in full rather than
 * built from that field.
 */
namespace Velrilin.Attachments.Vista.ap.v2
{
    public static partial class Constants
    {

        public static class inv_batch_entries
        {
            public const string HeaderFormName = "APEntry";
            public const string LineFormName = "APEntryDetail";
            public const string ObjectCacheEndpoint = "vista/ap/2/inv_batch_entries";
            public const string CacheChanges = "ap/2/data/inv_batch_entries";
            /// <summary>
            /// Because this is a const, its value is copied into each calling assembly at build
            /// time, so those assemblies must be rebuilt after a change.
            /// </summary>
            public const string TableName = "APHB";

            public static class Action
            {
                public const string add = "vista/ap/2/inv_batch_entries/add";
                public const string replace = "vista/ap/2/inv_batch_entries/replace";
                public const string remove = "vista/ap/2/inv_batch_entries/remove";
                public const string add_attach = "vista/ap/2/inv_batch_entries/add_attach";
                public const string add_lineitem_attach = "vista/ap/2/inv_batch_entries/add_lineitem_attach";




            }
        }
    }
}
