/*
 * Supplies the ap unapproved_invoices header and line form names, cache endpoint, changes path,
 * and the add, replace and remove action paths.
 */
namespace Velrilin.Attachments.Vista.ap.v2
{
    public static partial class Constants
    {
        public static class unapproved_invoices
        {
            public const string HeaderFormName = "APUnappInv";
            public const string LineFormName = "APUnappInvItems";
            public const string ObjectCacheEndpoint = "vista/ap/2/unapproved_invoices";
            public const string CacheChanges = "ap/2/data/unapproved_invoices";

            /// <summary>
            /// These are the same three verbs as inv_batch_entries.Action, but under the
            /// unapproved_invoices prefix, so the two sets are not interchangeable.
            /// </summary>
            public static class Action
            {
                public const string add = "vista/ap/2/unapproved_invoices/add";
                public const string replace = "vista/ap/2/unapproved_invoices/replace";
                public const string remove = "vista/ap/2/unapproved_invoices/remove";


            }
        }
    }

}
