/*
 * A single Enable switch whose Description maps the cost code master table to the cost_codes_basic
 * path.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1
{
    public class CostCodesBasic
    {
        [Description("JCM_MASTER__COST_CODE -> sage300/jc/1/cost_codes_basic")]
        public bool Enable { get; set; }
    }
}
