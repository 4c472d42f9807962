/*
 * Reads every row of JCM_MASTER__JOB, sorted by Job, and joins each job's row from
 * JCM_MASTER__JOB_CUSTOM_FIELDS by Job. The result passes through FillEmptyCustomFields with that
 * table's non-key columns. The steps match JobBasicDataReader, except that no column filter is
 * applied and no concatenated key is added.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.jobs
{
    public class JobDataReader : Sage300DataReaderBase
    {
        public static readonly string[] PRIMARY_KEY_COLUMNS = new[] {
            "Job",
        };

        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        private readonly ISageData<JobDto> _sageDataJob;
        private readonly ISageData<object> _sageDataJobCustomFields;

        public JobDataReader(Sage300SystemConfig systemConfig, ISageData<JobDto> sageData, ISageData<object> sageDataCustomFields) : base(systemConfig)
        {
            _sageDataJob = sageData;
            _sageDataJobCustomFields = sageDataCustomFields;
        }

        protected override IEnumerable<JToken> GetSage300Objects() => GetJobs();

        /// <summary>
        /// Built the same way as in JobBasicDataReader, matching on Job.
        /// </summary>
        private IEnumerable<JObject> GetJobs()
        {
            var masterJobs = GetMasterJob();

            var customFields = GetMasterCustomFields("JCM_MASTER__JOB_CUSTOM_FIELDS", "JCM_MASTER__JOB", PRIMARY_KEY_COLUMNS);

            var joinChildForCustomFields = new CustomFieldChildForJoin
            {
                Child = customFields,
                ChildPropertiesToRemove = PRIMARY_KEY_COLUMNS,
                Match = CacheWriterExtensions.GetJoinEqualityFunction(PRIMARY_KEY_COLUMNS)
            };

            var masterJobsWithCustomField = masterJobs.JoinChildren(joinChildForCustomFields);

            var productionCustomFieldColumns = _sageDataJobCustomFields.GetNonKeyColumns("JCM_MASTER__JOB_CUSTOM_FIELDS");

            return masterJobsWithCustomField.FillEmptyCustomFields(productionCustomFieldColumns);
        }

        private IEnumerable<JObject> GetMasterJob()
        {
            // With no ColumnFilterExpression, the request does not narrow the columns read.
            var jobRequest = new SageDataReadParameters
            { 
                TableName = "JCM_MASTER__JOB",
                OrderByFields = PRIMARY_KEY_COLUMNS
            };

            // Rows are returned as ReadJObject yields them, without the concatenated key that
            // JobBasicDataReader adds.
            return _sageDataJob.ReadJObject(jobRequest);
        }
    }
}
