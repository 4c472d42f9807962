/*
 * Holds the po po_distributions object-cache endpoint and cache-changes path as string constants.
 */
namespace Velrilin.Attachments.Vista.po.v2
{
    public static partial class Constants
    {
        public static class po_distributions
        {
            public const string ObjectCacheEndpoint = "vista/po/2/po_distributions";
            public const string CacheChanges = "po/2/data/po_distributions";
        }
    }

}
