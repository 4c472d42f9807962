/*
 * Holds the sa cache writer settings: Enable flags for company information and the control file,
 * grouped under ApiConfig and tagged for the config schema.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using ConfigSchema = PriviNia.Core.ServiceConfigSchema;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.sa._1
{
    public class SaCacheWriterConfig : ConfigBase
    {
        /// <summary>
        /// Both sections are created here so SaCacheWriter's null-conditional chains find them on a
        /// fresh instance; their Enable flags start false, leaving both uploads off by default.
        /// </summary>
        public SaCacheWriterConfig()
        {
            ApiConfig = new Api()
            {
                CompanyInformationConfig = new CompanyInformationConfig(),
                ControlFileConfig = new ControlFileConfig()
            };
        }

        [Title("spectrum/sa/1")]
        public Api ApiConfig { get; set; }
    }

    public class Api
    {
        [Title("Company Information")]
        public CompanyInformationConfig CompanyInformationConfig { get; set; }
        [Title("Control File")]
        public ControlFileConfig ControlFileConfig { get; set; }
    }

    public class CompanyInformationConfig
    {
        [ConfigSchema.Attributes.Description("PA_COMPANY_INFORMATION -> spectrum/sa/1/company_information")]
        public bool Enable { get; set; }
    }

    public class ControlFileConfig
    {
        [ConfigSchema.Attributes.Description("PA_CONTROL_FILE_MC -> spectrum/sa/1/control_file")]
        public bool Enable { get; set; }
    }
}
