/*
 * Holds the EM module's string constants, one nested class per object. Each has an
 * ObjectCacheEndpoint under vista/em/2 and a CacheChanges path under em/2/data with the same
 * object segment; equipment, for example, gives vista/em/2/equipment and em/2/data/equipment.
 * Objects that take changes add an Action class, and some also name the form, table or batch
 * source used for them. Batch entry objects and their batch objects are separate classes with
 * separate endpoints.
 */
namespace Velrilin.Attachments.Vista.em.v2
{
    public static class Constants
    {
        // Global constants
        public const string ApiRoot = "vista/em/2";
        /// <summary>
        /// These are literal copies of ApiRoot plus a suffix, not computed values, so a change to
        /// the root has to be repeated in every string of this class.
        /// </summary>
        public const string CacheWriterName = "vista/em/2 Cache Writer";
        public const string ActionProcessorName = "vista/em/2 Action Processor";
        public const string CacheChangesRoot = "em/2/data";

        //	URL Constants
        public static class categories
        {
            /// <summary>
            /// Lookup objects like this one carry only the cache endpoint and its cache-changes
            /// path.
            /// </summary>
            public const string ObjectCacheEndpoint = "vista/em/2/categories";
            public const string CacheChanges = "em/2/data/categories";
        }

        public static class company_parameters
        {
            public const string ObjectCacheEndpoint = "vista/em/2/company_parameters";
            public const string CacheChanges = "em/2/data/company_parameters";
        }

        /// <summary>
        /// component_transfers and location_transfers are separate objects, and only
        /// location_transfers declares actions here.
        /// </summary>
        public static class component_transfers
        {
            public const string ObjectCacheEndpoint = "vista/em/2/component_transfers";
            public const string CacheChanges = "em/2/data/component_transfers";
        }

        public static class component_types
        {
            public const string ObjectCacheEndpoint = "vista/em/2/component_types";
            public const string CacheChanges = "em/2/data/component_types";
        }

        public static class cost_codes
        {
            public const string ObjectCacheEndpoint = "vista/em/2/cost_codes";
            public const string CacheChanges = "em/2/data/cost_codes";
        }

        public static class cost_types
        {
            public const string ObjectCacheEndpoint = "vista/em/2/cost_types";
            public const string CacheChanges = "em/2/data/cost_types";
        }

        public static class departments
        {
            public const string ObjectCacheEndpoint = "vista/em/2/departments";
            public const string CacheChanges = "em/2/data/departments";
        }

        public static class equipment
        {
            public const string ObjectCacheEndpoint = "vista/em/2/equipment";
            public const string CacheChanges = "em/2/data/equipment";
            /// <summary>
            /// Form name for equipment records, declared next to the add and change action paths.
            /// </summary>
            public const string MasterFormName = "EMEquipment";

            public static class Action
            {
                /// <summary>
                /// In this class every action path is its object's cache endpoint plus one segment,
                /// for example vista/em/2/equipment/add.
                /// </summary>
                public const string add = "vista/em/2/equipment/add";
                public const string change = "vista/em/2/equipment/change";
            }
        }

        public static class equipment_parts
        {
            public const string ObjectCacheEndpoint = "vista/em/2/equipment_parts";
            public const string CacheChanges = "em/2/data/equipment_parts";
        }

        public static class equipment_warranties
        {
            public const string ObjectCacheEndpoint = "vista/em/2/equipment_warranties";
            public const string CacheChanges = "em/2/data/equipment_warranties";
        }

        public static class fuel_batch_entries
        {
            /// <summary>
            /// fuel_batch_entries calls its form FormName, while other objects use MasterFormName,
            /// HeaderFormName or HeadFormName, so look each one up by its own member.
            /// </summary>
            public const string FormName = "EMFuelPosting";
            public const string ObjectCacheEndpoint = "vista/em/2/fuel_batch_entries";
            public const string CacheChanges = "em/2/data/fuel_batch_entries";
            /// <summary>
            /// Fuel, meter and usage batch entries and fuel_batches.Table all hold EMBF, so these
            /// objects share one table name.
            /// </summary>
            public const string TableName = "EMBF";

            public static class Action
            {
                public const string add = "vista/em/2/fuel_batch_entries/add";
                public const string change = "vista/em/2/fuel_batch_entries/change";
            }
        }

        public static class fuel_batches
        {
            /// <summary>
            /// This class uses the member name Table, not TableName, for the same EMBF value.
            /// </summary>
            public const string Source = "EMFuel";
            public const string Table = "EMBF";
            public const string ObjectCacheEndpoint = "vista/em/2/fuel_batches";
            public const string CacheChanges = "em/2/data/fuel_batches";

            public static class Action
            {
                /// <summary>
                /// Fuel batches have a single upsert action instead of separate add and change
                /// actions.
                /// </summary>
                public const string upsert = "vista/em/2/fuel_batches/upsert";
            }
        }

        public static class job_templates
        {
            public const string ObjectCacheEndpoint = "vista/em/2/job_templates";
            public const string CacheChanges = "em/2/data/job_templates";
        }

        public static class location_transfers
        {
            public const string ObjectCacheEndpoint = "vista/em/2/location_transfers";
            public const string CacheChanges = "em/2/data/location_transfers";
            /// <summary>
            /// Location transfers use two forms, one for the head record and one for attachments.
            /// </summary>
            public const string HeadFormName = "EMLocationTransfer";
            public const string AttachmentsFormName = "EMLocationTransferAttach";

            public static class Action
            {
                public const string add = "vista/em/2/location_transfers/add";
            }
        }

        public static class locations
        {
            public const string ObjectCacheEndpoint = "vista/em/2/locations";
            public const string CacheChanges = "em/2/data/locations";
        }

        public static class meter_batch_entries
        {
            public const string ObjectCacheEndpoint = "vista/em/2/meter_batch_entries";
            public const string CacheChanges = "em/2/data/meter_batch_entries";
            /// <summary>
            /// Meter entries have both add and change actions, while meter_batches offers only add.
            /// </summary>
            public const string HeaderFormName = "EMMeterReadings";
            public const string TableName = "EMBF";

            public static class Action
            {
                public const string add = "vista/em/2/meter_batch_entries/add";
                public const string change = "vista/em/2/meter_batch_entries/change";
            }
        }

        public static class meter_batches
        {
            public const string ObjectCacheEndpoint = "vista/em/2/meter_batches";
            public const string CacheChanges = "em/2/data/meter_batches";

            public static class Action
            {
                /// <summary>
                /// Meter batches accept add only; they have no upsert like fuel_batches.
                /// </summary>
                public const string add = "vista/em/2/meter_batches/add";
            }
        }

        public static class meter_readings
        {
            public const string ObjectCacheEndpoint = "vista/em/2/meter_readings";
            public const string CacheChanges = "em/2/data/meter_readings";
        }

        /// <summary>
        /// The rev_ classes are read-only lookups, and none of them declares an Action class.
        /// </summary>
        public static class rev_breakdown_codes
        {
            public const string ObjectCacheEndpoint = "vista/em/2/rev_breakdown_codes";
            public const string CacheChanges = "em/2/data/rev_breakdown_codes";
        }

        public static class rev_category_rates
        {
            public const string ObjectCacheEndpoint = "vista/em/2/rev_category_rates";
            public const string CacheChanges = "em/2/data/rev_category_rates";
        }

        public static class rev_codes
        {
            public const string ObjectCacheEndpoint = "vista/em/2/rev_codes";
            public const string CacheChanges = "em/2/data/rev_codes";
        }

        public static class rev_equipment_rates
        {
            public const string ObjectCacheEndpoint = "vista/em/2/rev_equipment_rates";
            public const string CacheChanges = "em/2/data/rev_equipment_rates";
        }

        public static class rev_templates
        {
            public const string ObjectCacheEndpoint = "vista/em/2/rev_templates";
            public const string CacheChanges = "em/2/data/rev_templates";
        }

        public static class shops
        {
            public const string ObjectCacheEndpoint = "vista/em/2/shops";
            public const string CacheChanges = "em/2/data/shops";
        }

        public static class std_maint_groups
        {
            public const string ObjectCacheEndpoint = "vista/em/2/std_maint_groups";
            public const string CacheChanges = "em/2/data/std_maint_groups";
        }

        public static class usage_batch_entries
        {
            public const string ObjectCacheEndpoint = "vista/em/2/usage_batch_entries";
            public const string CacheChanges = "em/2/data/usage_batch_entries";
            /// <summary>
            /// Usage batch entries declare only add, unlike fuel and meter entries, which also have
            /// change.
            /// </summary>
            public const string HeaderFormName = "EMUsePosting";
            public const string TableName = "EMBF";

            public static class Action
            {
                public const string add = "vista/em/2/usage_batch_entries/add";
            }
        }

        public static class usage_batches
        {
            public const string ObjectCacheEndpoint = "vista/em/2/usage_batches";
            public const string CacheChanges = "em/2/data/usage_batches";

            public static class Action
            {
                /// <summary>
                /// Like meter batches, usage batches have only an add action.
                /// </summary>
                public const string add = "vista/em/2/usage_batches/add";
            }
        }

        public static class usage_rules
        {
            public const string ObjectCacheEndpoint = "vista/em/2/usage_rules";
            public const string CacheChanges = "em/2/data/usage_rules";
        }

        public static class work_orders
        {
            public const string ObjectCacheEndpoint = "vista/em/2/work_orders";
            public const string CacheChanges = "em/2/data/work_orders";
            /// <summary>
            /// Work orders split into a header form and an item form. The Action class mirrors this
            /// split, with add and change for the header and add_item, change_item and remove_item
            /// for items.
            /// </summary>
            public const string HeaderFormName = "EMWOEdit";
            public const string ItemFormName = "EMWOEditItems";
            /// <summary>
            /// EMWH is a different value from the EMBF table name used by the batch entry objects.
            /// </summary>
            public const string TableName = "EMWH";

            public static class Action
            {
                public const string add = "vista/em/2/work_orders/add";
                public const string change = "vista/em/2/work_orders/change";
                /// <summary>
                /// Item actions are marked by an _item suffix on the segment, not by a separate
                /// object path.
                /// </summary>
                public const string change_item = "vista/em/2/work_orders/change_item";
                public const string remove_item = "vista/em/2/work_orders/remove_item";
                public const string add_item = "vista/em/2/work_orders/add_item";
            }
        }
    }
}
