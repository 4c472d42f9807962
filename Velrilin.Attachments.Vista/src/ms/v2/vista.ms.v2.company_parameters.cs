/*
 * Supplies the ms company_parameters object-cache endpoint and cache-changes path as compile-time
 * string constants.
 */
namespace Velrilin.Attachments.Vista.ms.v2
{
    public static partial class Constants
    {
        public static class company_parameters
        {
            public const string ObjectCacheEndpoint = "vista/ms/2/company_parameters";
            public const string CacheChanges = "ms/2/data/company_parameters";
        }
    }

}
