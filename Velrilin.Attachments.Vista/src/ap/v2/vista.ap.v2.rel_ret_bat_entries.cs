/*
 * Gives the ap rel_ret_bat_entries cache endpoint, changes path, table and form names, and the add
 * action path.
 */
namespace Velrilin.Attachments.Vista.ap.v2
{
    public static partial class Constants
    {
        public static class rel_ret_bat_entries
        {
            public const string ObjectCacheEndpoint = "vista/ap/2/rel_ret_bat_entries";
            public const string CacheChanges = "ap/2/data/rel_ret_bat_entries";
            /// <summary>
            /// TableName and FormName hold the same string. rel_retainage_batch.TableName repeats
            /// it as a separate literal, so editing one leaves the others unchanged.
            /// </summary>
            public const string TableName = "APReleaseRetention";
            public const string FormName = "APReleaseRetention";

            public static class Action
            {
                public const string add = "vista/ap/2/rel_ret_bat_entries/add";

            }
        }
    }

}
