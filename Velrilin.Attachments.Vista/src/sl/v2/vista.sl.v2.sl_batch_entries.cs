/*
 * Supplies the sl sl_batch_entries cache endpoint, changes path, header and line-item form names,
 * table name, and add action path.
 */
namespace Velrilin.Attachments.Vista.sl.v2
{
    public static partial class Constants
    {

        public static class sl_batch_entries
        {
            public const string ObjectCacheEndpoint = "vista/sl/2/sl_batch_entries";
            public const string CacheChanges = "sl/2/data/sl_batch_entries";

            public const string HeaderFormName = "SLEntry";
            public const string LineItemFormName = "SLEntryItems";
            /// <summary>
            /// This is the same literal as sl_batches.TableName, and HeaderFormName is repeated
            /// there as well.
            /// </summary>
            public const string TableName = "SLHB";

            public class Action
            {
                public const string add = "vista/sl/2/sl_batch_entries/add";

            }


        }
    }
}
