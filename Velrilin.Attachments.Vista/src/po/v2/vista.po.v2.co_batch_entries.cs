/*
 * Gives the po co_batch_entries cache endpoint, changes path, entry form name, table name, and the
 * add action path.
 */
namespace Velrilin.Attachments.Vista.po.v2
{
    public static partial class Constants
    {
        public static class co_batch_entries
        {
            public const string ObjectCacheEndpoint = "vista/po/2/co_batch_entries";
            public const string CacheChanges = "po/2/data/co_batch_entries";

            public const string EntryFormName = "POChgOrder";
            /// <summary>
            /// This is the same literal as co_batches.TableName, kept as a separate constant.
            /// </summary>
            public const string TableName = "POCB";

            public class Action
            {
                public const string add = "vista/po/2/co_batch_entries/add";
            }
        }
    }



}
