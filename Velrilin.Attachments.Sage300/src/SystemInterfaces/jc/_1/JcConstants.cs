/*
 * Job-cost path and name constants; each resource is composed from ApiRoot or CacheChangesRoot
 * plus its UrlPart. Commitments, CommitmentChangeOrders and JctCurrentTransactions also carry
 * action paths. CommitmentChangeOrders, JctCurrentTransactions, ExtrasSubJobs and
 * ExtrasSubJobsBasic have no CacheChanges constant. All values are const and fold into callers at
 * compile time.
 */
namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1
{
    public static class JcConstants
    {
        public const string ApiRoot = "sage300/jc/1";

        public const string CacheWriterName = "sage300/jc/1 Cache Writer";

        public const string ActionProcessorName = "sage300/jc/1 Action Processor";

        /// <summary>
        /// Has no sage300 prefix, so Jobs.CacheChanges, for example, is jc/1/data/jobs.
        /// </summary>
        public const string CacheChangesRoot = "jc/1/data";

        /// <summary>
        /// Commitments resolves to sage300/jc/1/commitments and jc/1/data/commitments.
        /// </summary>
        public static class Commitments
        {
            public const string UrlPart = "commitments";
            public const string ObjectCacheEndpoint = JcConstants.ApiRoot + "/" + Commitments.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + Commitments.UrlPart;

            public class Actions
            {
                /// <summary>
                /// Resolves to sage300/jc/1/commitments/change.
                /// </summary>
                public const string change = JcConstants.ApiRoot + "/" + Commitments.UrlPart + "/change";
                /// <summary>
                /// Resolves to sage300/jc/1/commitments/add_attachment, built from ApiRoot and
                /// UrlPart rather than from ObjectCacheEndpoint.
                /// </summary>
                public const string add_attachment = JcConstants.ApiRoot + "/" + Commitments.UrlPart + "/add_attachment";
            }
        }

        public static class CommitmentChangeOrders
        {
            /// <summary>
            /// UrlPart commitment_co gives the endpoint sage300/jc/1/commitment_co; this resource
            /// has only an add_attachment action and no change action.
            /// </summary>
            public const string UrlPart = "commitment_co";
            public const string ObjectCacheEndpoint = JcConstants.ApiRoot + "/" + CommitmentChangeOrders.UrlPart;

            public class Actions
            {
                public const string add_attachment = JcConstants.ApiRoot + "/" + CommitmentChangeOrders.UrlPart + "/add_attachment";
            }
        }

        public static class JctCurrentTransactions
        {
            /// <summary>
            /// Spelled jct_current_transact, so the endpoint is sage300/jc/1/jct_current_transact.
            /// </summary>
            public const string UrlPart = "jct_current_transact";
            public const string ObjectCacheEndpoint = JcConstants.ApiRoot + "/" + JctCurrentTransactions.UrlPart;

            public class Actions
            {
                /// <summary>
                /// Resolves to sage300/jc/1/jct_current_transact/refresh_cache.
                /// </summary>
                public const string refresh_cache = JcConstants.ApiRoot + "/" + JctCurrentTransactions.UrlPart + "/refresh_cache";
            }
        }

        public static class Categories
        {
            public const string UrlPart = "categories";
            public const string ObjectCacheEndpoint = JcConstants.ApiRoot + "/" + Categories.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + Categories.UrlPart;
        }

        /// <summary>
        /// Basic variants use their own UrlPart, here giving sage300/jc/1/categories_basic, which
        /// is separate from Categories.
        /// </summary>
        public static class CategoriesBasic
        {
            public const string UrlPart = "categories_basic";
            public const string ObjectCacheEndpoint = JcConstants.ApiRoot + "/" + CategoriesBasic.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + CategoriesBasic.UrlPart;
        }

        /// <summary>
        /// Only the basic form of cost codes appears: sage300/jc/1/cost_codes_basic and
        /// jc/1/data/cost_codes_basic.
        /// </summary>
        public static class CostCodesBasic
        {
            public const string UrlPart = "cost_codes_basic";
            public const string ObjectCacheEndpoint = JcConstants.ApiRoot + "/" + CostCodesBasic.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + CostCodesBasic.UrlPart;
        }

        /// <summary>
        /// Defines only sage300/jc/1/extras_sub_jobs, with no CacheChanges or Actions.
        /// </summary>
        public static class ExtrasSubJobs
        {
            public const string UrlPart = "extras_sub_jobs";
            public const string ObjectCacheEndpoint = JcConstants.ApiRoot + "/" + ExtrasSubJobs.UrlPart;
        }

        public static class ExtrasSubJobsBasic
        {
            /// <summary>
            /// The UrlPart is extras_sub_jobs_bsc rather than the _basic suffix used by the other
            /// basic variants.
            /// </summary>
            public const string UrlPart = "extras_sub_jobs_bsc";
            public const string ObjectCacheEndpoint = JcConstants.ApiRoot + "/" + ExtrasSubJobsBasic.UrlPart;
        }

        public static class Jobs
        {
            public const string UrlPart = "jobs";
            public const string ObjectCacheEndpoint = JcConstants.ApiRoot + "/" + Jobs.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + Jobs.UrlPart;
        }

        public static class JobsBasic
        {
            /// <summary>
            /// Resolves to sage300/jc/1/jobs_basic and jc/1/data/jobs_basic.
            /// </summary>
            public const string UrlPart = "jobs_basic";
            public const string ObjectCacheEndpoint = JcConstants.ApiRoot + "/" + JobsBasic.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + JobsBasic.UrlPart;
        }

        public static class StandardCategories
        {
            /// <summary>
            /// Gives sage300/jc/1/standard_categories and jc/1/data/standard_categories.
            /// </summary>
            public const string UrlPart = "standard_categories";
            public const string ObjectCacheEndpoint = JcConstants.ApiRoot + "/" + StandardCategories.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + StandardCategories.UrlPart;
        }
    }
}
