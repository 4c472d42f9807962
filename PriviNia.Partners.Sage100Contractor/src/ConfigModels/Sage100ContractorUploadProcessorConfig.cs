/*
 * Adds no members of its own to RecordProcessorConfig.
 */
using PriviNia.Core.ConfigModels;

namespace PriviNia.Partners.Sage100Contractor.ConfigModels
{
    public class Sage100ContractorUploadProcessorConfig : RecordProcessorConfig
    {
    }
}
