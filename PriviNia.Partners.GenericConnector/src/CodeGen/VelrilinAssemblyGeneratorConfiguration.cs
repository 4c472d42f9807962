/*
 * Settings for model generation: per-object configurations plus the fallback unique identifier
 * fields.
 */
namespace PriviNia.Partners.GenericConnector.CodeGen
{
    public class VelrilinAssemblyGeneratorConfiguration
    {
        public string[] DefaultUniqueIdentifierFields { get; set; }

        public ModelConfiguration[] ModelConfigurations { get; set; }
    }
}
