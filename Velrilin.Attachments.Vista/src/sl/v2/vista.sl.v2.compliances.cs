/*
 * Holds the sl compliances cache endpoint and changes path, and the add, change and remove action
 * paths.
 */
namespace Velrilin.Attachments.Vista.sl.v2
{
    public static partial class Constants
    {

        public static class compliances
        {
            public const string ObjectCacheEndpoint = "vista/sl/2/compliances";
            public const string CacheChanges = "sl/2/data/compliances";
            /// <summary>
            /// Unlike po compliances, this class keeps no form or table name.
            /// </summary>
            public class Action
            {
                public const string add = "vista/sl/2/compliances/add";
                public const string change = "vista/sl/2/compliances/change";
                public const string remove = "vista/sl/2/compliances/remove";


            }
        }


    }
}
