/*
 * A single Enable switch whose Description maps the same job tables as Job, but to the jobs_basic
 * path.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1
{
    public class JobBasic
    {
        [Description("JCM_MASTER__JOB, JCM_MASTER__JOB_CUSTOM_FIELDS -> sage300/jc/1/jobs_basic")]
        public bool Enable { get; set; }
    }
}
