/*
 * Enable flag for units of measure; its Description names their table and endpoint.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1
{
    public class UnitOfMeasuresConfig
    {
        [Description(@"CR_UNIT_OF_MEASURE_MC -> spectrum/ar/1/unit_of_measures")]
        public bool Enable { get; set; }

    }
}
