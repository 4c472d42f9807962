/*
 * Declares how Sage 300 CRE standard cost code rows become conformed StandardCostCode rows, whose
 * Id SdbJcCostCodeToConformedCostCode reads as StandardCostCode_Id.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage300Cre.Models.Timberline;
using PriviNia.Partners.Sage300Cre.SqlGenerators.ToConformed;

namespace PriviNia.Partners.Sage300Cre.SqlGenerators.ToConformed
{
    public class SdbJcStandardCostCodeToConfStandardCostCodes : Sage300SdbToConformedBase<JcmMasterStandardCostCodeTm, StandardCostCode>
    {
        public SdbJcStandardCostCodeToConfStandardCostCodes(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            // The source Id becomes Number and is the business key.
            SourceField(sdbStandardCostCode => sdbStandardCostCode.Id)
                .IsEqualTo(confCostCode => confCostCode.Number)
                .IsPartOfBusinessKey();

            SourceField(sdbStandardCostCode => sdbStandardCostCode.Description)
                .IsEqualTo(confStandardCostCode => confStandardCostCode.Description)
                .IsUsedInChangeCompare();

            // Deleted is fixed at false for every row and takes no part in change comparison; no
            // Active flag is set here.
            DestinationField(costCode => costCode.Deleted, false)
                .TransformsDirectlyTo(false);
        }
    }
}
