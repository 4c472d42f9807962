/*
 * A single Enable switch whose Description maps the extra master and extra custom-field tables to
 * the extras path.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1
{
    public class ExtrasSubJobs
    {
        [Description("JCM_MASTER__EXTRA, JCM_MASTER__EXTRA_CUSTOM_FIELDS -> sage300/jc/1/extras")]
        public bool Enable { get; set; }
    }
}
