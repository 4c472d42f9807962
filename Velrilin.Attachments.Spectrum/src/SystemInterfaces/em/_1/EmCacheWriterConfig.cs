/*
 * Holds the config for the em cache writer: a root ApiConfig containing CostCentersConfig, whose
 * Enable flag switches on the cost center upload read by EmCacheWriter. The attributes label the
 * settings in the config schema.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.em._1
{
    public class EmCacheWriterConfig : ConfigBase
    {
        /// <summary>
        /// Creates the nested objects up front, so Enable reads false by default instead of
        /// stopping at a null.
        /// </summary>
        public EmCacheWriterConfig() : base()
        {
            ApiConfig = new Api
            {
                CostCentersConfig = new CostCentersConfig()
            };
        }

        [Title("spectrum/em/1")]
        public Api ApiConfig { get; set; }
    }
        
    public class Api
    {
        [Title("Cost Centers")]
        public CostCentersConfig CostCentersConfig { get; set; }
    }

    public class CostCentersConfig
    {
        [Description("EM_COST_CENTERS_MC -> spectrum/em/1/cost_centers")]
        public bool Enable { get; set; }
    }
}
