/*
 * Holds one flag; GlCacheWriter marks the fiscal_controls reader for upload only when Enable is
 * true.
 */
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.gl._1
{
    public class FiscalControlsConfig
    {
        [Description("GLM_MASTER__FISCAL_CONTROLS -> sage300/gl/1/fiscal_controls")]
        public bool Enable { get; set; }
    }
}
