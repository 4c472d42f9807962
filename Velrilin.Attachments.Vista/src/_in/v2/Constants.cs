/*
 * Holds the route and name strings for the vista/in/2 interface, with one nested class per data
 * object. Most groups follow one pattern: ObjectCacheEndpoint is ApiRoot plus the object segment,
 * CacheChanges is CacheChangesRoot plus the same segment, and each Action endpoint is
 * ObjectCacheEndpoint plus a verb. FormName, TableName and similar values name forms and tables in
 * the target database. Every value is const, so it is copied into using code at compile time, and
 * a change needs that code rebuilt.
 */
using System;

namespace Velrilin.Attachments.Vista._in.v2
{
    public static class Constants
    {
        /// <summary>
        /// The strings below do not reference ApiRoot or CacheChangesRoot; each one repeats the
        /// prefix literally, so changing a root means editing every string.
        /// </summary>
        public const string ApiRoot = "vista/in/2";
        public const string CacheWriterName = "vista/in/2 Cache Writer";
        public const string ActionProcessorName = "vista/in/2 Action Processor";
        /// <summary>
        /// CacheChangesRoot drops the "vista/" prefix of ApiRoot and adds "/data", matching the key
        /// shape built in DiffyCache.GetCacheChanges.
        /// </summary>
        public const string CacheChangesRoot = "in/2/data";

        /// <summary>
        /// bill_of_mats defines add and change for the header and add, change and remove for
        /// components, with no remove endpoint for the header.
        /// </summary>
        public class bill_of_mats
        {
            public const string ObjectCacheEndpoint = "vista/in/2/bill_of_mats";
            public const string CacheChanges = "in/2/data/bill_of_mats";
            public const string FormName = "INBillMatls";
            public const string ComponentFormName = "INBillMatlsDetail";

            public static class Action
            {
                public const string AddEndpoint = "vista/in/2/bill_of_mats/add";
                public const string ChangeEndpoint = "vista/in/2/bill_of_mats/change";
                public const string AddComponentEndpoint = "vista/in/2/bill_of_mats/add_component";
                public const string ChangeComponentEndpoint = "vista/in/2/bill_of_mats/change_component";
                public const string RemoveComponentEndpoint = "vista/in/2/bill_of_mats/remove_component";
            }
        }
        /// <summary>
        /// Groups such as this one define only cache paths and no action endpoints.
        /// </summary>
        public class bill_of_mat_overs
        {
            public const string ObjectCacheEndpoint = "vista/in/2/bill_of_mat_overs";
            public const string CacheChanges = "in/2/data/bill_of_mat_overs";
        }
        public class company_parameters
        {
            public const string ObjectCacheEndpoint = "vista/in/2/company_parameters";
            public const string CacheChanges = "in/2/data/company_parameters";
        }
        public class location_cat_over
        {
            public const string ObjectCacheEndpoint = "vista/in/2/location_cat_over";
            public const string CacheChanges = "in/2/data/location_cat_over";
        }
        public class location_co_cat_over
        {
            public const string ObjectCacheEndpoint = "vista/in/2/location_co_cat_over";
            public const string CacheChanges = "in/2/data/location_co_cat_over";
        }
        public class location_co_over
        {
            public const string ObjectCacheEndpoint = "vista/in/2/location_co_over";
            public const string CacheChanges = "in/2/data/location_co_over";
        }
        public class location_groups
        {
            public const string ObjectCacheEndpoint = "vista/in/2/location_groups";
            public const string CacheChanges = "in/2/data/location_groups";
        }

        public class location_mats
        {
            public const string ObjectCacheEndpoint = "vista/in/2/location_mats";
            public const string CacheChanges = "in/2/data/location_mats";
            public const string FormName = "INMaterials";
            public const string AddlUMsFormName = "INMaterialsAddlUM";
            public const string ParentTableName = "INMT";

            public static class Action
            {
                public const string AddEndpoint = "vista/in/2/location_mats/add";
                /// <summary>
                /// The last path segments differ in number: add uses "add_addlums" while change and
                /// remove use "addlum", so callers must use them exactly as written.
                /// </summary>
                public const string AddAddlUmsEndpoint = "vista/in/2/location_mats/add_addlums";
                public const string ChangeEndpoint = "vista/in/2/location_mats/change";
                public const string ChangeAddlUmsEndpoint = "vista/in/2/location_mats/change_addlum";
                public const string RemoveAddlUmsEndpoint = "vista/in/2/location_mats/remove_addlum";
            }
        }

        public class locations
        {
            public const string ObjectCacheEndpoint = "vista/in/2/locations";
            public const string CacheChanges = "in/2/data/locations";
            public const string FormName = "INLocations";
            public const string ParentTableName = "INLM";

            public static class Action
            {
                public const string AddEndpoint = "vista/in/2/locations/add";
                public const string ChangeEndpoint = "vista/in/2/locations/change";
            }
        }

        public class transfer_batches
        {
            /// <summary>
            /// The form name includes a trailing space, and the string is used exactly as written.
            /// </summary>
            public const string HeaderFormName = "IN Trnsfr ";
            /// <summary>
            /// HeaderViewName here and transfer_batches_entries.TableName both hold "INTB".
            /// </summary>
            public const string HeaderViewName = "INTB";
            public const string ObjectCacheEndpoint = "vista/in/2/transfer_batches";
            public const string CacheChanges = "in/2/data/transfer_batches";


            public static class Action
            {
                public const string AddEndpoint = "vista/in/2/transfer_batches/add";
                /// <summary>
                /// "post" is the one action verb in these groups other than add, change or remove
                /// and their component and addlum forms.
                /// </summary>
                public const string PostEndpoint = "vista/in/2/transfer_batches/post";
            }
        }

        /// <summary>
        /// adj_batches has only an add endpoint, while adj_batch_entries below, with TableName
        /// "INAB", has add, change and remove.
        /// </summary>
        public class adj_batches
        {
            public const string ObjectCacheEndpoint = "vista/in/2/adj_batches";
            public const string CacheChanges = "in/2/data/adj_batches";

            public static class Action
            {
                public const string AddEndpoint = "vista/in/2/adj_batches/add";
            }
        }

        public class adj_batch_entries
        {
            public const string MasterFormName = "INAdjustments";
            public const string TableName = "INAB";
            public const string ObjectCacheEndpoint = "vista/in/2/adj_batch_entries";
            public const string CacheChanges = "in/2/data/adj_batch_entries";


            public static class Action
            {
                public const string AddEndpoint = "vista/in/2/adj_batch_entries/add";
                public const string ChangeEndpoint = "vista/in/2/adj_batch_entries/change";
                public const string RemoveEndpoint = "vista/in/2/adj_batch_entries/remove";
            }
        }

        /// <summary>
        /// The class name is transfer_batches_entries, but its endpoints and cache path use the
        /// segment "transfer_bat_entries".
        /// </summary>
        public class transfer_batches_entries
        {
            public const string MasterFormName = "INTransfer";
            public const string TableName = "INTB";
            public const string ObjectCacheEndpoint = "vista/in/2/transfer_bat_entries";
            public const string CacheChanges = "in/2/data/transfer_bat_entries";


            public static class Action
            {
                public const string AddEndpoint = "vista/in/2/transfer_bat_entries/add";
                public const string ChangeEndpoint = "vista/in/2/transfer_bat_entries/change";
                public const string RemoveEndpoint = "vista/in/2/transfer_bat_entries/remove";
            }
        }

        

    }
}
