/*
 * Names and paths shared by the em/2 runners and handlers: the service runner names, the API
 * endpoints for cached objects and actions, and the cache-change paths. Each per-object string is
 * written out in full rather than built from ApiRoot or CacheChangesRoot, so changing a root
 * leaves them unchanged.
 */
namespace Velrilin.Attachments.Sage100.SystemInterfaces.em._2
{
    public class EmConstants
    {
        public const string ApiRoot = "sage100/em/2";
        public const string CacheWriterName = "sage100/em/2 Cache Writer";
        public const string ActionProcessorName = "sage100/em/2 Action Processor";
        public const string CacheChangesRoot = "em/2/data";


        public static class Equipment
        {
            public const string ObjectCacheEndpoint = "sage100/em/2/equipment";
            public const string CacheChanges = "em/2/data/equipment";
            public const string AddActionEndpoint = "sage100/em/2/equipment/add";
            public const string ChangeActionEndpoint = "sage100/em/2/equipment/change";
        }

        public static class EquipmentTypes
        {
            public const string ObjectCacheEndpoint = "sage100/em/2/equipment_types";
            public const string CacheChanges = "em/2/data/equipment_types";
        }
    }
}
