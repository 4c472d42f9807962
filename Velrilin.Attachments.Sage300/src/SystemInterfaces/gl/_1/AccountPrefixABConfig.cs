/*
 * Carries one flag; GlCacheWriter sets UploadObject for the account_prefix_ab reader only when
 * Enable is true.
 */
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.gl._1
{
    public class AccountPrefixABConfig
    {
        [Description("GLM_MASTER__ACCOUNT_PREFIX_AB -> sage300/gl/1/account_prefix_ab")]
        public bool Enable { get; set; }
    }
}
