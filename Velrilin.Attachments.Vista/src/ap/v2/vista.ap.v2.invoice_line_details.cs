/*
 * Holds the ap invoice_line_details object-cache endpoint and cache-changes path as string
 * constants.
 */
namespace Velrilin.Attachments.Vista.ap.v2
{
    public static partial class Constants
    {
        public static class invoice_line_details
        {
            public const string ObjectCacheEndpoint = "vista/ap/2/invoice_line_details";
            public const string CacheChanges = "ap/2/data/invoice_line_details";
        }
    }
}
