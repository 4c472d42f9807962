/*
 * Equipment path and name constants composed from ApiRoot, CacheChangesRoot and each resource's
 * UrlPart. Four resources, Equipment, LicensePermits, EquipmentOwnerships and EquipmentRentals,
 * carry add and change action paths. EquipmentTotals and EquipmentTypes have only an object-cache
 * endpoint, with no CacheChanges path or actions. All values are const, so callers compiled
 * against them embed the text.
 */
namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq._1
{
    public static class EqConstants
    {
        public const string ApiRoot = "sage300/eq/1";

        public const string CacheWriterName = "sage300/eq/1 Cache Writer";

        public const string ActionProcessorName = "sage300/eq/1 Action Processor";

        /// <summary>
        /// There is no sage300 prefix here, so CacheChanges values look like eq/1/data/equipment.
        /// </summary>
        public const string CacheChangesRoot = "eq/1/data";

        /// <summary>
        /// Equipment resolves to sage300/eq/1/equipment for the object cache and to
        /// eq/1/data/equipment for cache changes.
        /// </summary>
        public static class Equipment
        {
            public const string UrlPart = "equipment";
            public const string ObjectCacheEndpoint = EqConstants.ApiRoot + "/" + Equipment.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + Equipment.UrlPart;

            public class Actions
            {
                /// <summary>
                /// Built from ApiRoot and UrlPart again, giving sage300/eq/1/equipment/add, which
                /// is the same as ObjectCacheEndpoint plus /add.
                /// </summary>
                public const string add = EqConstants.ApiRoot + "/" + Equipment.UrlPart + "/add";
                public const string change = EqConstants.ApiRoot + "/" + Equipment.UrlPart + "/change";
            }
        }

        public static class LicensePermits
        {
            /// <summary>
            /// The endpoint resolves to sage300/eq/1/license_permits, and cache changes go to
            /// eq/1/data/license_permits.
            /// </summary>
            public const string UrlPart = "license_permits";
            public const string ObjectCacheEndpoint = EqConstants.ApiRoot + "/" + LicensePermits.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + LicensePermits.UrlPart;

            public class Actions
            {
                public const string add = EqConstants.ApiRoot + "/" + LicensePermits.UrlPart + "/add";
                public const string change = EqConstants.ApiRoot + "/" + LicensePermits.UrlPart + "/change";
            }
        }

        public static class EquipmentOwnerships
        {
            /// <summary>
            /// The endpoint is sage300/eq/1/equipment_ownerships; its change action is that path
            /// plus /change.
            /// </summary>
            public const string UrlPart = "equipment_ownerships";
            public const string ObjectCacheEndpoint = EqConstants.ApiRoot + "/" + EquipmentOwnerships.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + EquipmentOwnerships.UrlPart;

            public class Actions
            {
                public const string add = EqConstants.ApiRoot + "/" + EquipmentOwnerships.UrlPart + "/add";
                public const string change = EqConstants.ApiRoot + "/" + EquipmentOwnerships.UrlPart + "/change";
            }
        }

        public static class EquipmentRentals
        {
            /// <summary>
            /// CacheChanges here resolves to eq/1/data/equipment_rentals, and add resolves to
            /// sage300/eq/1/equipment_rentals/add.
            /// </summary>
            public const string UrlPart = "equipment_rentals";
            public const string ObjectCacheEndpoint = EqConstants.ApiRoot + "/" + EquipmentRentals.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + EquipmentRentals.UrlPart;

            public class Actions
            {
                public const string add = EqConstants.ApiRoot + "/" + EquipmentRentals.UrlPart + "/add";
                public const string change = EqConstants.ApiRoot + "/" + EquipmentRentals.UrlPart + "/change";
            }
        }

        /// <summary>
        /// Defines no CacheChanges or Actions, only sage300/eq/1/equipment_totals.
        /// </summary>
        public static class EquipmentTotals
        {
            public const string UrlPart = "equipment_totals";
            public const string ObjectCacheEndpoint = EqConstants.ApiRoot + "/" + EquipmentTotals.UrlPart;
        }

        /// <summary>
        /// Likewise has only an object-cache endpoint, sage300/eq/1/equipment_types.
        /// </summary>
        public static class EquipmentTypes
        {
            public const string UrlPart = "equipment_types";
            public const string ObjectCacheEndpoint = EqConstants.ApiRoot + "/" + EquipmentTypes.UrlPart;
        }
    }
}
