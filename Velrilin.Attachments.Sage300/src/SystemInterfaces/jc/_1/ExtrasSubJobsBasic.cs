/*
 * A single Enable switch whose Description maps the same extra tables as ExtrasSubJobs, but to the
 * extras_sub_jobs_basic path.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1
{
    public class ExtrasSubJobsBasic
    {
        [Description("JCM_MASTER__EXTRA, JCM_MASTER__EXTRA_CUSTOM_FIELDS -> sage300/jc/1/extras_sub_jobs_basic")]
        public bool Enable { get; set; }
    }
}
