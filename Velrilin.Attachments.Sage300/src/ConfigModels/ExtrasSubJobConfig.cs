/*
 * Holds one flag that turns the upload of extras sub-jobs and their custom fields on or off.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Sage300.ConfigModels
{
    public class ExtrasSubJobConfig
    {
        [Description("JCM_MASTER__EXTRA, JCM_MASTER__EXTRA_CUSTOM_FIELDS -> sage300/jc/1/extras_sub_jobs")]
        public bool UploadObject { get; set; }
    }
}
