/*
 * String names and paths for the vista/pc/2 services; several duplicate literals written directly
 * in ActionProcessor and CacheWriter.
 */
namespace Velrilin.Attachments.Vista.pc.v2 {
    public class Constants {
        public const string ApiRoot = "vista/pc/2";
        public const string CacheWriterName = "vista/pc/2 Cache Writer";
        public const string ActionProcessorName = "vista/pc/2 Action Processor";
        /// <summary>
        /// Prefix that potential_projects.CacheChanges extends with the object name.
        /// </summary>
        public const string CacheChangesRoot = "pc/2/data";

        public static class potential_projects {
            public const string ObjectCacheEndpoint = "vista/pc/2/potential_projects";
            public const string CacheChanges = "pc/2/data/potential_projects";
        }
    }
}
