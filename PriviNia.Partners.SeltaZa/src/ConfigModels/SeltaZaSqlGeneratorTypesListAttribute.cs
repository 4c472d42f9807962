/*
 * A partner-specific subclass of SqlGeneratorTypesListAttribute that adds no members.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.SeltaZa.ConfigModels
{
    public class SeltaZaSqlGeneratorTypesListAttribute : SqlGeneratorTypesListAttribute
    {
        
    }
}
