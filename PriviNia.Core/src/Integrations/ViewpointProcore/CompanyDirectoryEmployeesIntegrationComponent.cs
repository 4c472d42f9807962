/*
 * Employee directory component settings registered as CompanyDirectory_Employees, adding only a
 * default company directory name to the inherited base settings.
 */
using PriviNia.Core.Integrations;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Core.Integrations.ViewpointProcore
{
    [IntegrationConfig("CompanyDirectory_Employees", IntegrationConfigHack.Datatype.Employees)]
    public class CompanyDirectoryEmployeesIntegrationComponent : IntegrationComponentConfig
    {
        [Title("Default Company Directory Name")]
        public string DefaultCompany { get; set; }
    }
}
