/*
 * Holds the route strings and service-runner names for the sage100/dm/2 attachments integration;
 * the action processor and cache writer take their names and routes from here, so changing a value
 * here changes what they register.
 */
using System;

namespace Velrilin.Attachments.Sage100.dm.v2
{
    public class DmConstants
    {
        public const string ApiRoot = "sage100/dm/2";

        public const string CacheWriterName = "sage100/dm/2 Cache Writer";
        public const string ActionProcessorName = "sage100/dm/2 Action Processor";

        public const string CacheChangesRoot = "dm/2/data";

        public static class attachments
        {
            public const string ObjectCacheEndpoint = "sage100/dm/2/attachments";
            public const string CacheChanges = "dm/2/data/attachments";

            public class actions
            {
                public const string add = "sage100/dm/2/attachments/add";
            }
        }
    }
}
