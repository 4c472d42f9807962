/*
 * Enable flag for terms; its Description names the terms master table and its endpoint.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1
{
    public class TermsConfig
    {
        [Description(@"CR_TERMS_MASTER_MC -> spectrum/ar/1/terms")]
        public bool Enable { get; set; }

    }
}
