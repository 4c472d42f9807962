/*
 * Settings for writing jobs and their custom fields to the cache: an upload toggle and a flag that
 * suppresses the missing-standard-column error.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Sage300.ConfigModels
{
    public class JobCacheWriterObjectConfig
    {
        [Title("Suppress the standard column missing error?")]
        public bool SuppressStandardColumnMissingError { get; set; }

        [Description("JCM_MASTER__JOB, JCM_MASTER__JOB_CUSTOM_FIELDS -> sage300/jc/1/jobs")]
        public bool UploadObject { get; set; }
    }
}
