/*
 * Maps conformed standard cost codes onto Sage 100 Contractor divisions. On top of the base
 * relationship, it copies only the description, which takes part in change comparison.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;
using SqlGenerator;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Service
{
    public class ConformedStandardCostCodeToDivision : Sage100ContractorServiceRelationship<StandardCostCode, Sage100Contractor.Models.Division>
    {
        public ConformedStandardCostCodeToDivision(int serviceId, int organizationId, SyncOptions syncOptions)
            : base(serviceId, organizationId, syncOptions)
        { }

        public override void DefineObjectRelationship()
        {
            base.DefineObjectRelationship();

            // Despite the parameter names, the first lambda reads StandardCostCode.Description
            // from the source, and the second selects Division.Desc on the destination.
            SourceField(dest => dest.Description)
                .IsEqualTo(src => src.Desc)
                .IsUsedInChangeCompare();

        }

    }
}
