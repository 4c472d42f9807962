/*
 * Switches for whether and how job cost original estimates are uploaded. The estimate query
 * settings build on each other: querying by job splits the estimate read into per-job batches, the
 * synced-jobs filter narrows that per-job query further, and the batch size sets how many jobs go
 * into each batch.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using System;

namespace PriviNia.Partners.Selrotix.ConfigModels
{
    public class BudgetOptions
    {
        [Title("Upload Job Cost Original Estimates")]
        public bool UploadOriginalEstimates { get; set; }

        /// <summary>
        /// Defaults to false, so estimates keep uploading alongside job phases and cost types
        /// unless this is set.
        /// </summary>
        [Title("Disable JobPhases Cost Type Relationship")]
        [Description("Due to the fact that estimates hold JobPhases/CostType Relationships they are always uploaded if JobPhases and Cost Types are turned on. If you require those records but do not wish for Estimates to be uploaded selecting this option will opt out of the Original estimate Upload all together.")]
        public bool DisableJobPhaseCostTypeRelationship { get; set; } = false;

        [Title("Query Estimates by Job")]
        [Description("Due to the size of the JcEstimates table some customers will experience timeouts if the whole table queried at once. This setting breaks up the query and runs it per job, which eliminates the timeouts but also negatively effects the run speed. USE ONLY WHERE ABSOLUTELY NEEDED!")]
        public bool QueryEstimatesByJob { get; set; } = false;

        [Title("Query Estimates Only For Jobs Synced with Procore")]
        [Description("If querying Estimates by Job is not enough (*cough* Example Builders) you can additionally use this filter to only query for jobs Synced with Procore. NOTE this setting will only work for Procore integrations.")]
        public bool OnlyQueryForSyncProcoreJobs { get; set; } = false;

        /// <summary>
        /// Nullable so an unset value can be told apart from an explicit number; with the stated
        /// default of 25, a run over 100 jobs would take 4 batches.
        /// </summary>
        [Title("Job Query Batch Size")]
        [Description("When querying Original Estimates by Job you can adjust the number of jobs per query batch. The default is to return 25 Jobs worth of Original Estimates in each batch.")]
        public int? ProcessingBatchSize { get; set; }
    }
}
