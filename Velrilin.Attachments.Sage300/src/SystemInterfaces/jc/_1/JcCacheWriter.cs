/*
 * Feeds ten job-cost data objects into the cache, each read by its own data reader and marked for
 * upload only when its Enable flag is set, and supplies the change detectors the base class asks
 * for. The constructor first registers every reader under a path string. It then builds SQLite
 * change-detector options that give each of the same ten paths a key resolver, and finally turns
 * those options into one provider. GetChangeDetector hands the base class a detector for whichever
 * path pointer it passes in, so the path strings here are what tie a reader to its key rule.
 */
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.categories;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.categories_basic;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.commitment_change_orders;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.cost_codes_basic;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.extras_sub_jobs;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.extras_sub_jobs_basic;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.jct_current_transaction;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.jobs;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.standard_categories;
using System.Threading;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1
{
    [ServiceRunner("sage300/jc/1 Cache Writer", typeof(JcCacheWriterConfig), typeof(ConfigModels.Sage300SystemConfig))]
    public class JcCacheWriter : CacheWriterServiceWithDiffySupportV2<JcCacheWriterConfig, ConfigModels.Sage300SystemConfig>
    {
        /// <summary>
        /// Built once at the end of the constructor and afterwards only read by GetChangeDetector;
        /// it holds the per-path key resolvers.
        /// </summary>
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;

        public JcCacheWriter(
            IServiceJobContext jobContext,
            System.Net.Http.IHttpClientFactory httpClientFactory,
            GnetLogger.ILogger logger,
            CancellationToken cancellationToken) : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            // Each registration reads its Enable flag with a false fallback, so a missing section
            // keeps the reader registered but leaves UploadObject off.
            this.RegisterDataReader<StandardCategoryDataReader>(
                "sage300/jc/1/standard_categories",
                new CacheWriterObjectConfig
                {
                    UploadObject = Config?.ApiConfig?.StandardCategories?.Enable ?? default
                });

            this.RegisterDataReader<CategoryDataReader>(
                "sage300/jc/1/categories",
                new CacheWriterObjectConfig
                {
                    UploadObject = Config?.ApiConfig?.Categories?.Enable ?? default
                });

            this.RegisterDataReader<CategoriesBasicDataReader>(
                fullyQualifiedDataObjectPath: "sage300/jc/1/categories_basic",
                new CacheWriterObjectConfig
                {
                    UploadObject = Config?.ApiConfig?.CategoriesBasic?.Enable ?? default
                });

            this.RegisterDataReader<JobDataReader>(
                fullyQualifiedDataObjectPath: "sage300/jc/1/jobs",
                new CacheWriterObjectConfig
                {
                    UploadObject = Config?.ApiConfig?.Jobs?.Enable ?? default
                });

            this.RegisterDataReader<JobBasicDataReader>(
                fullyQualifiedDataObjectPath: "sage300/jc/1/jobs_basic",
                new CacheWriterObjectConfig
                {
                    UploadObject = Config?.ApiConfig?.JobsBasic?.Enable ?? default
                });

            this.RegisterDataReader<ExtrasSubJobDataReader>(
                fullyQualifiedDataObjectPath: "sage300/jc/1/extras_sub_jobs",
                new CacheWriterObjectConfig
                {
                    UploadObject = Config?.ApiConfig?.ExtrasSubJobs?.Enable ?? default
                });

            // The path is spelled extras_sub_jobs_bsc here, and the key resolver below uses the
            // same spelling.
            this.RegisterDataReader<ExtrasSubJobsBasicDataReader>(
                fullyQualifiedDataObjectPath: "sage300/jc/1/extras_sub_jobs_bsc",
                new CacheWriterObjectConfig
                {
                    UploadObject = Config?.ApiConfig?.ExtrasSubJobsBasics?.Enable ?? default
                });

            // The fully qualified type name selects the reader from the cost_codes_basic
            // namespace.
            this.RegisterDataReader<Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.cost_codes_basic.CostCodesBasicDataReader>(
                fullyQualifiedDataObjectPath: "sage300/jc/1/cost_codes_basic",
                new CacheWriterObjectConfig
                {
                    UploadObject = Config?.ApiConfig?.CostCodesBasic?.Enable ?? default
                });

            this.RegisterDataReader<CommitmentChangeOrderDataReader>(
                fullyQualifiedDataObjectPath: "sage300/jc/1/commitment_co",
                new CacheWriterObjectConfig
                {
                    UploadObject = Config?.ApiConfig?.CommitmentChangeOrders?.Enable ?? default
                });

            this.RegisterDataReader<JctCurrentTransactionDataReader>(
                fullyQualifiedDataObjectPath: "sage300/jc/1/jct_current_transact",
                new CacheWriterObjectConfig
                {
                    UploadObject = Config?.ApiConfig?.JctCurrentTransactions?.Enable ?? default
                });

            // OrganizationContext comes from the base class and is given to the options before any
            // per-path rule is added.
            var changeDetectorProviderOptions = new DataObjectSqliteChangeDetectorProviderOptionsV2(OrganizationContext);
            // The key comes from the reader's PRIMARY_KEY_COLUMNS, so changing those columns
            // changes which rows the detector matches as the same record.
            changeDetectorProviderOptions.ForDataObjectAt("sage300/jc/1/standard_categories")
                .UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", StandardCategoryDataReader.PRIMARY_KEY_COLUMNS));

            // Categories, categories_basic, cost_codes_basic and jct_current_transact resolve
            // their key from the single __naturalKey property; every other path uses its reader's
            // PRIMARY_KEY_COLUMNS.
            changeDetectorProviderOptions.ForDataObjectAt("sage300/jc/1/categories")
                .UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", "__naturalKey"));

            changeDetectorProviderOptions.ForDataObjectAt("sage300/jc/1/categories_basic")
                .UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", "__naturalKey"));

            changeDetectorProviderOptions.ForDataObjectAt("sage300/jc/1/jobs")
                .UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", JobDataReader.PRIMARY_KEY_COLUMNS));

            changeDetectorProviderOptions.ForDataObjectAt("sage300/jc/1/jobs_basic")
                .UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", JobBasicDataReader.PRIMARY_KEY_COLUMNS));

            changeDetectorProviderOptions.ForDataObjectAt("sage300/jc/1/extras_sub_jobs")
                .UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", ExtrasSubJobDataReader.PRIMARY_KEY_COLUMNS));

            changeDetectorProviderOptions.ForDataObjectAt("sage300/jc/1/extras_sub_jobs_bsc")
                .UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", ExtrasSubJobsBasicDataReader.PRIMARY_KEY_COLUMNS));

            // Uses the key columns of the CommitmentChangeOrderDataReader imported from the jc
            // commitment_change_orders namespace.
            changeDetectorProviderOptions.ForDataObjectAt("sage300/jc/1/commitment_co")
                .UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", CommitmentChangeOrderDataReader.PRIMARY_KEY_COLUMNS));

            changeDetectorProviderOptions.ForDataObjectAt("sage300/jc/1/cost_codes_basic")
                .UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", "__naturalKey"));

            changeDetectorProviderOptions.ForDataObjectAt("sage300/jc/1/jct_current_transact")
                .UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", "__naturalKey"));

            // The provider is created only after every ForDataObjectAt call, so it is built from
            // the complete set of ten rules.
            _dataObjectChangeDetectorProvider = new DefaultDataObjectSqliteChangeDetectorProviderV2(changeDetectorProviderOptions);
        }

        /// <summary>
        /// Asks the provider for a detector for the given pointer; a path with a ForDataObjectAt
        /// rule above gets its configured key resolver.
        /// </summary>
        protected override ChangeAndDeletionTooling.IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
            => _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
    }

    public class JcCacheWriterConfig : PriviNia.Core.ConfigModels.ConfigBase
    {
        [Title("sage300/jc/1")]
        public Api ApiConfig { get; set; }

        public JcCacheWriterConfig()
        {
            // Every section is created up front so the cache writer's null-conditional chains
            // reach the Enable flags of a default config.
            ApiConfig = new Api
            {
                StandardCategories = new StandardCategory(),
                Categories = new Category(),
                CategoriesBasic = new CategoriesBasic(),
                Jobs = new Job(),
                JobsBasic = new JobBasic(),
                CostCodesBasic = new CostCodesBasic(),
                ExtrasSubJobs = new ExtrasSubJobs(),
                ExtrasSubJobsBasics = new ExtrasSubJobsBasic(),
                CommitmentChangeOrders = new CommitmentChangeOrders(),
                JctCurrentTransactions = new JctCurrentTransactions()
            };
        }
    }
}
