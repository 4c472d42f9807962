/*
 * Settings for the project sync component, registered by key with the projects datatype. It holds
 * four comma-separated filters on company code, division, job status and project number.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Core.Integrations.SpectrumApeMobile
{
    [IntegrationConfig("SpectrumApeMobileProjectToProject", IntegrationConfigHack.Datatype.Projects)]
    public class ProjectIntegrationComponent : IntegrationComponentConfig
    { 
        [Title("Sync only Projects with one of these Company Codes")]
        [Description("Comma separated string list")]
        public string CompanyCodeList { get; set; }

        [Title("Sync only Projects with one of these Divisions")]
        [Description("Comma separated string list")]
        public string DivisionList { get; set; }

        [Title("Sync only Projects with one of these Statuses")]
        [Description("Comma separated string list")]
        public string JobStatusList { get; set; }

        /// <summary>
        /// Like the other filters, this is one string that is not split or checked in this class.
        /// </summary>
        [Title("Sync only Projects in this list of Project Numbers")]
        [Description("Comma separated string list")]
        public string ProjectNumberList { get; set; }
    }
}
