/*
 * Route strings for the JC area. Each group usually has a UrlPart, an ObjectCacheEndpoint formed
 * as ApiRoot plus "/" plus UrlPart, and a CacheChanges path formed as CacheChangesRoot plus "/"
 * plus UrlPart, while Actions add one more segment to the object-cache path. All are literals, so
 * a changed segment must be edited in each string that contains it.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1 {
    public static class JcConstants {
        public const string ApiRoot = "spectrum/jc/1";
        public const string CacheWriterName = "spectrum/jc/1 Cache Writer";
        public const string ConnectorAppCacheWriterName = "spectrum/jc/1 Cache Writer - Connector App";
        public const string ActionProcessorName = "spectrum/jc/1 Action Processor";
        public const string ConnectorAppActionProcessorName = "spectrum/jc/1 Action Processor - Connector App";
        /// <summary>
        /// CacheChangesRoot lacks the "spectrum/" prefix used by ApiRoot.
        /// </summary>
        public const string CacheChangesRoot = "jc/1/data";
        public static class JobPhase {
            public const string UrlPart = "job_phases";

            /// <summary>
            /// Example: "spectrum/jc/1" plus "/" plus "job_phases" gives this path, and appending
            /// "/upsert" gives the upsert action.
            /// </summary>
            public const string ObjectCacheEndpoint = "spectrum/jc/1/job_phases";
            public const string CacheChanges = "jc/1/data/job_phases";

            public class Actions {
                public const string upsert = "spectrum/jc/1/job_phases/upsert";
                /// <summary>
                /// JobPhase is the one group here with three actions; refresh_cache and
                /// refresh_many are separate routes.
                /// </summary>
                public const string refresh_cache = "spectrum/jc/1/job_phases/refresh_cache";
                public const string refresh_many = "spectrum/jc/1/job_phases/refresh_many";
            }
        }
        /// <summary>
        /// TransactionHistory has a refresh_cache action but no CacheChanges path.
        /// </summary>
        public static class TransactionHistory {
            public const string UrlPart = "transaction_history";

            public const string ObjectCacheEndpoint = "spectrum/jc/1/transaction_history";

            public class Actions {
                public const string refresh_cache = "spectrum/jc/1/transaction_history/refresh_cache";
            }
        }
        public static class Job {
            public const string UrlPart = "jobs";

            public const string ObjectCacheEndpoint = "spectrum/jc/1/jobs";
            public const string CacheChanges = "jc/1/data/jobs";

            /// <summary>
            /// Job exposes separate add and update routes rather than a single upsert.
            /// </summary>
            public class Actions {
                public const string add = "spectrum/jc/1/jobs/add";
                public const string update = "spectrum/jc/1/jobs/update";
            }
        }
        public static class CostPhasePeriods {
            public const string UrlPart = "cost_phase_periods";

            public const string ObjectCacheEndpoint = "spectrum/jc/1/cost_phase_periods";
            public const string CacheChanges = "jc/1/data/cost_phase_periods";

            public class Actions {
                public const string refresh_cache = "spectrum/jc/1/cost_phase_periods/refresh_cache";
            }
        }
        public static class CostJobs {
            public const string UrlPart = "cost_jobs";

            public const string ObjectCacheEndpoint = "spectrum/jc/1/cost_jobs";
            public const string CacheChanges = "jc/1/data/cost_jobs";
        }
        /// <summary>
        /// CostPhases has no UrlPart; its segment exists only inside the two full paths.
        /// </summary>
        public static class CostPhases {
            public const string ObjectCacheEndpoint = "spectrum/jc/1/cost_phases";
            public const string CacheChanges = "jc/1/data/cost_phases";
        }

        public static class CostTypes {
            public const string UrlPart = "cost_types";

            public const string ObjectCacheEndpoint = "spectrum/jc/1/cost_types";
            public const string CacheChanges = "jc/1/data/cost_types";
        }
        public static class JobPhaseSummary {
            /// <summary>
            /// The segment is job_phase_summaries, plural, while the class name is singular.
            /// </summary>
            public const string UrlPart = "job_phase_summaries";

            public const string ObjectCacheEndpoint = "spectrum/jc/1/job_phase_summaries";
            public const string CacheChanges = "jc/1/data/job_phase_summaries";
        }
    }
}
