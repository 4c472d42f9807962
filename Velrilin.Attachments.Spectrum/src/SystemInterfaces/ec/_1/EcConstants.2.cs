/*
 * Route strings for the EC area, following the same scheme as the other areas: ObjectCacheEndpoint
 * joins ApiRoot and UrlPart, CacheChanges joins CacheChangesRoot and UrlPart, and Actions extend
 * the object-cache path. Only Equipment and MeterHistories declare Actions; the other groups
 * expose cache paths alone.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ec._1 {
    public static class EcConstants {
        public const string ApiRoot = "spectrum/ec/1";
        public const string CacheWriterName = "spectrum/ec/1 Cache Writer";
        public const string ConnectorAppCacheWriterName = "spectrum/ec/1 Cache Writer - Connector App";
        public const string ActionProcessorName = "spectrum/ec/1 Action Processor";
        /// <summary>
        /// Action processor names mirror the cache writer names, with the Connector App form adding
        /// a suffix after a dash.
        /// </summary>
        public const string ConnectorAppActionProcessorName = "spectrum/ec/1 Action Processor - Connector App";
        public const string CacheChangesRoot = "ec/1/data";
        public static class Equipment {
            public const string UrlPart = "equipment";

            public const string ObjectCacheEndpoint = "spectrum/ec/1/equipment";
            /// <summary>
            /// Example: CacheChangesRoot "ec/1/data" plus "/" plus UrlPart "equipment" gives this
            /// value, without the "spectrum/" prefix that the object-cache path has.
            /// </summary>
            public const string CacheChanges = "ec/1/data/equipment";

            public class Actions {
                public const string add = "spectrum/ec/1/equipment/add";
            }
        }
        /// <summary>
        /// MeterHistories carries the add action, while MeterReadings below has no Actions; the two
        /// use different segments.
        /// </summary>
        public static class MeterHistories {
            public const string UrlPart = "meter_histories";

            public const string ObjectCacheEndpoint = "spectrum/ec/1/meter_histories";
            public const string CacheChanges = "ec/1/data/meter_histories";

            public class Actions {
                public const string add = "spectrum/ec/1/meter_histories/add";
            }
        }
        public static class CostCategories {
            public const string UrlPart = "cost_categories";

            public const string ObjectCacheEndpoint = "spectrum/ec/1/cost_categories";
            public const string CacheChanges = "ec/1/data/cost_categories";
        }

        public static class EquipmentStatus {
            public const string UrlPart = "equipment_status";

            public const string ObjectCacheEndpoint = "spectrum/ec/1/equipment_status";
            public const string CacheChanges = "ec/1/data/equipment_status";
        }
        public static class EquipmentType {
            /// <summary>
            /// The segment is plural, equipment_types, though the class name is singular; routes
            /// follow UrlPart, not the class name.
            /// </summary>
            public const string UrlPart = "equipment_types";

            public const string ObjectCacheEndpoint = "spectrum/ec/1/equipment_types";
            public const string CacheChanges = "ec/1/data/equipment_types";
        }
        public static class EquipmentYards {
            public const string UrlPart = "equipment_yards";

            public const string ObjectCacheEndpoint = "spectrum/ec/1/equipment_yards";
            public const string CacheChanges = "ec/1/data/equipment_yards";
        }
        public static class MeterReadings {
            public const string UrlPart = "meter_readings";

            public const string ObjectCacheEndpoint = "spectrum/ec/1/meter_readings";
            public const string CacheChanges = "ec/1/data/meter_readings";
        }

    }
}
