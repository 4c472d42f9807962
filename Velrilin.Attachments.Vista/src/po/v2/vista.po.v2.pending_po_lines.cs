/*
 * Holds the po pending_po_lines object-cache endpoint and cache-changes path as string constants.
 */
namespace Velrilin.Attachments.Vista.po.v2
{
    public static partial class Constants
    {
        public static class pending_po_lines
        {
            public const string ObjectCacheEndpoint = "vista/po/2/pending_po_lines";
            public const string CacheChanges = "po/2/data/pending_po_lines";
        }
    }

}
