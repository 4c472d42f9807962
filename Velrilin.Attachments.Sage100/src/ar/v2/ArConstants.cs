/*
 * Holds string routes for sage100 ar version 2: an API root, names for a cache writer and an
 * action processor, and a cache-change root. Nested classes cover jobs, clients, client types and
 * job types. Each pairs an endpoint under sage100/ar/2 with a change path under ar/2/data.
 */
using System;

namespace Velrilin.Attachments.Sage100.ar.v2
{
    public static class ArConstants
    {
        /// <summary>
        /// The paths below repeat this prefix as literals, so changing ApiRoot alone does not move
        /// them.
        /// </summary>
        public const string ApiRoot = "sage100/ar/2";
        public const string CacheWriterName = "sage100/ar/2 Cache Writer";
        public const string ActionProcessorName = "sage100/ar/2 Action Processor";

        public const string CacheChangesRoot = "ar/2/data";

        public static class Jobs
        {
            public const string ObjectCacheEndpoint = "sage100/ar/2/jobs";
            public const string CacheChanges = "ar/2/data/jobs";
            /// <summary>
            /// Jobs and Clients both define add and change actions, in nested classes named actions
            /// and Actions respectively. Callers must use that exact casing.
            /// </summary>
            public class actions
            {
                public const string add = "sage100/ar/2/jobs/add";
                public const string change = "sage100/ar/2/jobs/change";
            }
        }

        public static class Clients
        {
            public const string ObjectCacheEndpoint = "sage100/ar/2/clients";
            public const string CacheChanges = "ar/2/data/clients";
            public class Actions
            {
                public const string add = "sage100/ar/2/clients/add";
                public const string change = "sage100/ar/2/clients/change";
            }
        }

        public static class Client_types
        {
            public const string ObjectCacheEndpoint = "sage100/ar/2/client_types";
            public const string CacheChanges = "ar/2/data/client_types";
        }

        public static class JobTypes
        {
            public const string ObjectCacheEndpoint = "sage100/ar/2/job_types";
            public const string CacheChanges = "ar/2/data/job_types";
        }
    }
}
