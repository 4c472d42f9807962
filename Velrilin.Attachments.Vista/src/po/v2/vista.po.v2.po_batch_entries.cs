/*
 * Supplies the po po_batch_entries cache endpoint, changes path, header and line form names, table
 * name, and the add and add_attach action paths.
 */
namespace Velrilin.Attachments.Vista.po.v2
{
    public static partial class Constants
    {
        public static class po_batch_entries
        {
            public const string ObjectCacheEndpoint = "vista/po/2/po_batch_entries";
            public const string CacheChanges = "po/2/data/po_batch_entries";

            public const string HeaderFormName = "POEntry";
            /// <summary>
            /// This is the same literal as po_batches.TableName.
            /// </summary>
            public const string TableName = "POHB";
            public const string LineFormName = "POEntryItems";

            public class Action
            {
                public const string add = "vista/po/2/po_batch_entries/add";
                /// <summary>
                /// This path is separate from add but sits under the same entry prefix.
                /// </summary>
                public const string add_attach = "vista/po/2/po_batch_entries/add_attach";
            }
        }
    }






}
