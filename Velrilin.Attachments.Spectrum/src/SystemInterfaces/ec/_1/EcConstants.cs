/*
 * Holds the route strings for the EC module, built like the other module constants: ApiRoot for
 * the names and ObjectCacheEndpoint, CacheChangesRoot for CacheChanges, and UrlPart appended to
 * each. Only Equipment and MeterHistories define actions, and each has a single add.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ec._1
{
    public static class EcConstants
    {
        public const string ApiRoot = "spectrum/ec/1";
        /// <summary>
        /// The names are ApiRoot plus a suffix after a space, e.g. "spectrum/ec/1 Action
        /// Processor".
        /// </summary>
        public const string CacheWriterName = ApiRoot + " Cache Writer";
        public const string ConnectorAppCacheWriterName = ApiRoot + " Cache Writer - Connector App";
        public const string ActionProcessorName = ApiRoot + " Action Processor";
        public const string ConnectorAppActionProcessorName = ApiRoot + " Action Processor - Connector App";
        public const string CacheChangesRoot = "ec/1/data";

        public static class Equipment
        {
            public const string UrlPart = "equipment";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;

            public class Actions
            {
                /// <summary>
                /// The @ prefix is only identifier syntax; the constant's name is add and its value
                /// is spectrum/ec/1/equipment/add.
                /// </summary>
                public const string @add = ObjectCacheEndpoint + "/add";
            }
        }

        public static class MeterHistories
        {
            public const string UrlPart = "meter_histories";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            /// <summary>
            /// Resolves to ec/1/data/meter_histories.
            /// </summary>
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;

            public class Actions
            {
                /// <summary>
                /// Adds go to meter_histories; the separate MeterReadings group below has no
                /// action.
                /// </summary>
                public const string @add = ObjectCacheEndpoint + "/add";                
            }
        }

        public static class CostCategories
        {
            public const string UrlPart = "cost_categories";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;
        }

        public static class EquipmentStatus
        {
            public const string UrlPart = "equipment_status";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;
        }

        public static class EquipmentType
        {
            /// <summary>
            /// The group name is singular, but the paths carry the plural segment equipment_types.
            /// </summary>
            public const string UrlPart = "equipment_types";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;
        }

        public static class EquipmentYards
        {
            public const string UrlPart = "equipment_yards";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;
        }

        public static class MeterReadings
        {
            public const string UrlPart = "meter_readings";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            /// <summary>
            /// Resolves to ec/1/data/meter_readings.
            /// </summary>
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;
        }
    }
}
