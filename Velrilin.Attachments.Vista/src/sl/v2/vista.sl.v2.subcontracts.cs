/*
 * Holds the sl subcontracts cache endpoint and changes path, with refresh_cache and refresh_many
 * action paths under that endpoint.
 */
namespace Velrilin.Attachments.Vista.sl.v2
{
    public static partial class Constants
    {
        public static class subcontracts
        {
            public const string ObjectCacheEndpoint = "vista/sl/2/subcontracts";
            public const string CacheChanges = "sl/2/data/subcontracts";


            public class Action
            {
                public const string refresh_cache = "vista/sl/2/subcontracts/refresh_cache";
                public const string refresh_many = "vista/sl/2/subcontracts/refresh_many";

            }


        }
    }

}
