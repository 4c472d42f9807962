/*
 * Registers the vendor contacts directory component's name and datatype; it adds no settings
 * beyond the inherited base ones.
 */
using PriviNia.Core.Integrations;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Core.Integrations.ViewpointProcore
{
    [IntegrationConfig("CompanyDirectory_VendorContacts", IntegrationConfigHack.Datatype.VendorContacts)]
    public class CompanyDirectoryVendorContactsIntegrationComponent : IntegrationComponentConfig
    {
    }
}
