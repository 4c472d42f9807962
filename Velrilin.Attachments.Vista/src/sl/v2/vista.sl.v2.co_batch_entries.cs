/*
 * Holds the sl co_batch_entries cache endpoint, changes path, table name, form name, source label,
 * and the Add action path.
 */
namespace Velrilin.Attachments.Vista.sl.v2
{
    public static partial class Constants
    {

        public static class co_batch_entries
        {
            public const string ObjectCacheEndpoint = "vista/sl/2/co_batch_entries";
            public const string CacheChanges = "sl/2/data/co_batch_entries";


            public const string TableName = "SLCB";
            public const string FormName = "SLChangeOrders";
            public const string Source = "SL Change";

            public class Action
            {
                /// <summary>
                /// This field is capitalised as Add, where most sibling Action classes use
                /// lowercase add.
                /// </summary>
                public const string Add = "vista/sl/2/co_batch_entries/add";
            }


        }
    }
}
