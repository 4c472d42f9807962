/*
 * Enable flag for change requests; its Description lists the header and detail tables behind the
 * endpoint.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1
{
    public class ChangeRequestConfig
    {
        [Description(@"CR_CHNG_REQ_HDR_MC, CR_CHNG_REQ_CON_DET_MC -> spectrum/ar/1/change_requests")]
        public bool Enable { get; set; }

    }
}
