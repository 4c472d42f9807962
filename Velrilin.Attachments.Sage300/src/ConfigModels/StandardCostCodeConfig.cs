using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Sage300.ConfigModels
{
    /// <summary>
    /// Upload switch for standard cost codes.
    /// </summary>
    public class StandardCostCodeConfig
    {
        [Description("JCM_MASTER__STANDARD_COST_CODE -> sage300/jc/1/standard_cost_codes")]
        public bool UploadObject { get; set; }
    }
}
