/*
 * A single Enable switch whose Description maps the standard category master table to the
 * standard_categories path.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1
{
    public class StandardCategory
    {
        [Description("JCM_MASTER__STANDARD_CATEGORY -> sage300/jc/1/standard_categories")]
        public bool Enable { get; set; }
    }
}
