/*
 * Holds the route strings for the JC module. ObjectCacheEndpoint joins each group's segment to
 * ApiRoot, CacheChanges joins it to CacheChangesRoot, and Actions append a verb to
 * ObjectCacheEndpoint. Several groups expose refresh_cache; JobPhase also has refresh_many and
 * upsert, while Job has add and update.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1
{
    public static class JcConstants
    {
        public const string ApiRoot = "spectrum/jc/1";
        public const string CacheWriterName = ApiRoot + " Cache Writer";
        public const string ConnectorAppCacheWriterName = ApiRoot + " Cache Writer - Connector App";
        public const string ActionProcessorName = ApiRoot + " Action Processor";
        public const string ConnectorAppActionProcessorName = ApiRoot + " Action Processor - Connector App";
        /// <summary>
        /// CacheChanges paths therefore start with jc/1/data rather than spectrum/jc/1.
        /// </summary>
        public const string CacheChangesRoot = "jc/1/data";      

        public static class JobPhase
        {
            public const string UrlPart = "job_phases";
            /// <summary>
            /// Resolves to spectrum/jc/1/job_phases.
            /// </summary>
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;

            public class Actions
            {
                public const string upsert = ObjectCacheEndpoint + "/upsert";
                /// <summary>
                /// Built with "/" as its own literal, which gives the same form as upsert above:
                /// spectrum/jc/1/job_phases/refresh_cache.
                /// </summary>
                public const string refresh_cache = ObjectCacheEndpoint + "/" + "refresh_cache";
                public const string refresh_many = ObjectCacheEndpoint + "/" + "refresh_many";
            }
        }

        public static class TransactionHistory
        {
            public const string UrlPart = "transaction_history";
            /// <summary>
            /// This group has an object-cache path and a refresh action but no CacheChanges path.
            /// </summary>
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;            

            public class Actions
            {
                public const string refresh_cache = ObjectCacheEndpoint + "/" + "refresh_cache";
            }
        }

        public static class Job
        {
            public const string UrlPart = "jobs";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;

            public class Actions
            {
                public const string @add = ObjectCacheEndpoint + "/add";
                /// <summary>
                /// Add and update share the jobs prefix: spectrum/jc/1/jobs/add and
                /// spectrum/jc/1/jobs/update.
                /// </summary>
                public const string update = ObjectCacheEndpoint + "/update";
            }
        }

        public static class CostPhasePeriods
        {
            public const string UrlPart = "cost_phase_periods";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;

            public class Actions
            {
                /// <summary>
                /// Resolves to spectrum/jc/1/cost_phase_periods/refresh_cache.
                /// </summary>
                public const string refresh_cache = ObjectCacheEndpoint + "/" + "refresh_cache";
            }
        }

        public static class CostJobs
        {
            public const string UrlPart = "cost_jobs";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;            
        }

        public static class CostPhases
        {
            /// <summary>
            /// There is no UrlPart here; cost_phases is written into both paths, so both literals
            /// must change together.
            /// </summary>
            public const string ObjectCacheEndpoint = ApiRoot + "/" + "cost_phases";
            public const string CacheChanges = CacheChangesRoot + "/" + "cost_phases";            
        }

        public static class CostTypes
        {
            public const string UrlPart = "cost_types";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;            
        }

        public static class JobPhaseSummary
        {
            public const string UrlPart = "job_phase_summaries";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            /// <summary>
            /// Resolves to jc/1/data/job_phase_summaries.
            /// </summary>
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;            
        }
    }
}
