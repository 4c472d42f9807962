/*
 * String table for the hr/2 module: root names first, then one static class per resource holding
 * its cache endpoint and cache-changes path, with form, table and Action route names on two of
 * them. Endpoints sit under ApiRoot and cache paths under CacheChangesRoot, but each is a full
 * literal, so a change to a root must be repeated in every resource; for example,
 * Codes.CacheChanges is "hr/2/data" plus "/codes".
 */
namespace Velrilin.Attachments.Vista.hr.v2
{
    public static class Constants
    {
        public const string ApiRoot = "vista/hr/2";
        public const string CacheWriterName = "vista/hr/2 Cache Writer";
        public const string ActionProcessorName = "vista/hr/2 Action Processor";
        public const string CacheChangesRoot = "hr/2/data";
        /// <summary>
        /// Besides its cache routes, employment history names its table and form. Its Action class
        /// is non-static, but its const members are still read through the type name, as Action.add
        /// and Action.change.
        /// </summary>
        public static class ResourceEmpHistory
        {
            public const string ObjectCacheEndpoint = "vista/hr/2/resource_emp_history";
            public const string CacheChanges = "hr/2/data/resource_emp_history";
            public const string TableName = "HREH";
            public const string FormName = "HREmploymentHistory";
            public class Action
            {
                public const string add = "vista/hr/2/resource_emp_history/add";
                public const string change = "vista/hr/2/resource_emp_history/change";
            }
        }
        public static class BenefitCodes
        {
            public const string ObjectCacheEndpoint = "vista/hr/2/benefit_codes";
            public const string CacheChanges = "hr/2/data/benefit_codes";
        }
        public static class Codes
        {
            public const string ObjectCacheEndpoint = "vista/hr/2/codes";
            public const string CacheChanges = "hr/2/data/codes";
        }
        public static class PositionCodes
        {
            public const string ObjectCacheEndpoint = "vista/hr/2/position_codes";
            public const string CacheChanges = "hr/2/data/position_codes";
        }

        public static class ResourceBenefits
        {
            public const string ObjectCacheEndpoint = "vista/hr/2/resource_benefits" ;
            public const string CacheChanges = "hr/2/data/resource_benefits";
        }
        public static class ResourceDependents
        {
            public const string ObjectCacheEndpoint = "vista/hr/2/resource_dependents";
            public const string CacheChanges = "hr/2/data/resource_dependents";
        }
        /// <summary>
        /// Resource master calls its table member Table, where ResourceEmpHistory uses TableName,
        /// so code reading these constants must use each class's own member name.
        /// </summary>
        public static class ResourceMaster
        {
            /// <summary>
            /// The route segment is "resources", not a form of the class name.
            /// </summary>
            public const string ObjectCacheEndpoint = "vista/hr/2/resources";
            public const string CacheChanges = "hr/2/data/resources";
            public const string FormName = "HRResourceMaster";
            public const string Table = "HRRM";
            public static class Action
            {
                public const string AddEndpoint = "vista/hr/2/resources/add";
                public const string UpdateEndpoint = "vista/hr/2/resources/update";
            }
        }
        /// <summary>
        /// The class is ResourceSchedule, but its segment is resource_scheduling.
        /// </summary>
        public static class ResourceSchedule
        {
            public const string ObjectCacheEndpoint = "vista/hr/2/resource_scheduling";
            public const string CacheChanges = "hr/2/data/resource_scheduling";
        }
        public static class ResourceSkills
        {
            public const string ObjectCacheEndpoint = "vista/hr/2/resource_skills";
            public const string CacheChanges = "hr/2/data/resource_skills";
        }
        public static class ResourceSlryHistry
        {
            public const string ObjectCacheEndpoint = "vista/hr/2/resource_slry_histry";
            public const string CacheChanges = "hr/2/data/resource_slry_histry";
        }
        public static class ResourceTraining
        {
            public const string ObjectCacheEndpoint = "vista/hr/2/resource_training";
            public const string CacheChanges = "hr/2/data/resource_training";
        }

    }
}
