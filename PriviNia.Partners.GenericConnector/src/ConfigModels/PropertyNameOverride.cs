/*
 * Pairs a property's original name with its replacement name.
 */
namespace PriviNia.Partners.GenericConnector.ConfigModels
{
    public class PropertyNameOverride
    {
        public string OriginalName { get; set; }

        public string OverrideName { get; set; }
    }
}
