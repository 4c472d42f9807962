/*
 * Gives the po receipt_bat_entries cache endpoint, changes path, header form name, table name, and
 * add action path.
 */
namespace Velrilin.Attachments.Vista.po.v2
{
    public static partial class Constants
    {
        public static class receipt_bat_entries
        {
            public const string ObjectCacheEndpoint = "vista/po/2/receipt_bat_entries";
            public const string CacheChanges = "po/2/data/receipt_bat_entries";

            public const string HeaderFormName = "POReceipts";
            /// <summary>
            /// This is the same literal as receipt_batches.TableName, edited independently.
            /// </summary>
            public const string TableName = "PORB";

            public class Action
            {
                public const string add = "vista/po/2/receipt_bat_entries/add";
            }
        }
    }

}
