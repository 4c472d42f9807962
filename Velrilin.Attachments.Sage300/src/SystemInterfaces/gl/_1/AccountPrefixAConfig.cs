/*
 * Holds one flag; GlCacheWriter marks the account_prefix_a reader for upload only when Enable is
 * true.
 */
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.gl._1
{
    public class AccountPrefixAConfig
    {
        [Description("GLM_MASTER__ACCOUNT_PREFIX_A -> sage300/gl/1/account_prefix_a")]
        public bool Enable { get; set; }
    }
}
