/*
 * Defines the gl cache writer settings: one Enable flag per gl data object, grouped under
 * ApiConfig and annotated with titles and descriptions for the config schema. GlCacheWriter reads
 * each flag to decide whether that object is uploaded.
 */
using PriviNia.Core.ConfigModels;
using ConfigSchema = PriviNia.Core.ServiceConfigSchema;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.gl._1
{
    public class GlCacheWriterConfig : ConfigBase
    {
        /// <summary>
        /// Creating every nested section up front keeps GlCacheWriter's null-conditional chains
        /// from hitting null on a fresh instance. Each Enable starts false, so all three objects
        /// stay off until they are turned on.
        /// </summary>
        public GlCacheWriterConfig()
        {
            ApiConfig = new Api()
            {
                AccountsConfig = new AccountsConfig(),
                DepartmentsConfig = new DepartmentsConfig(),
                ProcessingDatesConfig = new ProcessingDatesConfig(),
            };
        }

        [ConfigSchema.Attributes.Title("spectrum/gl/1")]
        public Api ApiConfig { get; set; }
    }

    public class Api
    {
        [ConfigSchema.Attributes.Title("Accounts")]
        public AccountsConfig AccountsConfig { get; set; }

        [ConfigSchema.Attributes.Title("Departments")]
        public DepartmentsConfig DepartmentsConfig { get; set; }

        [ConfigSchema.Attributes.Title("ProcessingDates")]
        public ProcessingDatesConfig ProcessingDatesConfig { get; set; }
    }

    public class AccountsConfig
    {
        [ConfigSchema.Attributes.Description("GL_MASTER_MC, GL_MASTER_COST_CENTERS, GL_ACCOUNT_USER_FIELDS, PA_USER_FIELDS_SETUP_U_MC -> spectrum/gl/1/accounts")]
        public bool Enable { get; set; }
    }

    public class DepartmentsConfig
    {
        [ConfigSchema.Attributes.Description("GL_DEPARTMENT_MC -> spectrum/gl/1/departments")]
        public bool Enable { get; set; }
    }

    public class ProcessingDatesConfig
    {
        [ConfigSchema.Attributes.Description("PA_CONTROL_FILE_MC -> spectrum/gl/1/processing_dates")]
        public bool Enable { get; set; }
    }
}
