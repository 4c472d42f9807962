/*
 * Fixed names for the sage300 pj version 1 interface: a cache writer name and the commitment
 * change-order cache endpoint.
 */
namespace Velrilin.Attachments.Sage300.SystemInterfaces.pj._1
{
    public static class PjConstants
    {
        public const string CacheWriterName = "sage300/pj/1 Cache Writer";

        internal static class CommitmentChangeOrder
        {
            /// <summary>
            /// The interpolated string has no placeholders.
            /// </summary>
            internal static readonly string ObjectCacheEndpoint =
                $"sage300/pj/1/commitment_co";

        }
                
    }
}
