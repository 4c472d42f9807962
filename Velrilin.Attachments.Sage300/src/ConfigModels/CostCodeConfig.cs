/*
 * Holds one flag that turns the upload of cost codes to the cache on or off.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Sage300.ConfigModels
{
    public class CostCodeConfig
    {
        [Description("JCM_MASTER__COST_CODE -> sage300/jc/1/cost_codes")]
        public bool UploadObject { get; set; }
    }
}
