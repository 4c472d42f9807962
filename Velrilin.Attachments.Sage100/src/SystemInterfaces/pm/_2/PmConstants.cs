/*
 * Holds string routes for sage100 pm version 2: an API root, names for a cache writer and an
 * action processor, and a cache-change root. Nested classes cover change orders, budgets, cost
 * codes, cost types and subcontracts. Each pairs an endpoint under sage100/pm/2 with a change path
 * under pm/2/data.
 */
using System;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.pm._2
{
    public static class PmConstants
    {
        /// <summary>
        /// The paths below spell this prefix out as literals rather than building on ApiRoot, so
        /// each must be edited separately.
        /// </summary>
        public const string ApiRoot = "sage100/pm/2";
        public const string CacheWriterName = "sage100/pm/2 Cache Writer";
        public const string ActionProcessorName = "sage100/pm/2 Action Processor";

        public const string CacheChangesRoot = "pm/2/data";

        public static class ChangeOrders
        {
            public const string ObjectCacheEndpoint = "sage100/pm/2/change_orders";
            public const string CacheChanges = "pm/2/data/change_orders";
            /// <summary>
            /// Only change orders carry actions: add and change, each appended to the change_orders
            /// endpoint.
            /// </summary>
            public class Actions
            {
                public const string add = "sage100/pm/2/change_orders/add";
                public const string change = "sage100/pm/2/change_orders/change";
            }
        }

        public static class Budgets
        {
            public const string ObjectCacheEndpoint = "sage100/pm/2/budgets";
            public const string CacheChanges = "pm/2/data/budgets";
        }

        public static class CostCodes
        {
            public const string ObjectCacheEndpoint = "sage100/pm/2/cost_codes";
            public const string CacheChanges = "pm/2/data/cost_codes";
        }

        public static class CostTypes
        {
            public const string ObjectCacheEndpoint = "sage100/pm/2/cost_types";
            public const string CacheChanges = "pm/2/data/cost_types";
        }

        public static class Subcontracts
        {
            public const string ObjectCacheEndpoint = "sage100/pm/2/subcontracts";
            public const string CacheChanges = "pm/2/data/subcontracts";
        }
    }
}
