/*
 * Settings for the project creation component, registered by key with the projects datatype. It
 * holds a default template name and two optional security group numbers.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Core.Integrations.ViewpointProcore
{
    [IntegrationConfig("Project_Projects", IntegrationConfigHack.Datatype.Projects)]
    public class ProjectProjectsIntegrationComponent : IntegrationComponentConfig
    {
        [Title("Default Template name to be used during Project creation")]
        public string DefaultTemplateName { get; set; }

        /// <summary>
        /// Both security groups are nullable ints, so an empty value stays null instead of becoming
        /// zero.
        /// </summary>
        [Title("Default Security Group to be used during Project creation in Viewpoint")]
        [Description("This field is not required, you only need to fill in the field if the client has Security Groups configured in Viewpoint")]
        public int? DefaultJobSecurityGroup { get; set; }

        [Title("Default Security Group to be used during Master Contract creation in Viewpoint")]
        [Description("This field is not required, you only need to fill in the field if the client has Security Groups configured in Viewpoint")]
        public int? DefaultContractSecurityGroup { get; set; }

        /// <summary>
        /// An explicit parameterless constructor that leaves every setting at its default.
        /// </summary>
        public ProjectProjectsIntegrationComponent()
        {
        }
    }
}
