using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Sage300.ConfigModels
{
    /// <summary>
    /// Upload switch for vendors and their custom fields.
    /// </summary>
    public class VendorConfig
    {
        [Description("APM_MASTER__VENDOR, APM_MASTER__VENDOR_CUSTOM_FIELDS -> sage300/ap/1/vendors")]
        public bool UploadObject { get; set; }
    }
}
