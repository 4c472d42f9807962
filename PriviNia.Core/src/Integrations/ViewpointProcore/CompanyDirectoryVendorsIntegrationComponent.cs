/*
 * Vendor directory component settings: besides the base settings, a FilterOn flag plus a column
 * name and a column value that describe a field filter on vendors. Nothing here applies that
 * filter; the three values are only stored.
 */
using PriviNia.Core.Integrations;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Core.Integrations.ViewpointProcore
{
    [IntegrationConfig("CompanyDirectory_Vendors", IntegrationConfigHack.Datatype.Vendors)]
    public class CompanyDirectoryVendorsIntegrationComponent : IntegrationComponentConfig
    {
        [Title("Vendor Field Filtering Options.")]
        public bool FilterOn { get; set; }

        [Description("Vendor Filtering Column Name.")]
        public string ColumnName { get; set; }

        [Description("Vendor Filtering Column Value.")]
        public string FilterValue { get; set; }
    }
}
