/*
 * A single Enable switch whose Description maps the job master and job custom-field tables to the
 * jobs path.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1
{
    public class Job
    {
        [Description("JCM_MASTER__JOB, JCM_MASTER__JOB_CUSTOM_FIELDS -> sage300/jc/1/jobs")]
        public bool Enable { get; set; }
    }
}
