/*
 * Declares how Sage 300 CRE extra rows become conformed CostCenter rows, keyed on the extra's Id.
 * Description, start date, completion date and notes are compared for changes. Active and Deleted
 * are constants, so every extra lands as an active, undeleted cost center.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage300Cre.Models.Timberline;
using PriviNia.Partners.Sage300Cre.SqlGenerators.ToConformed;

namespace PriviNia.Partners.Sage300Cre.SqlGenerators.ToConformed
{
    public class Sage300CreExtrasToConformedCostCenters : Sage300SdbToConformedBase<JcmMasterExtraTm, CostCenter>
    {
        public Sage300CreExtrasToConformedCostCenters(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            // Id to Number is the business key and is not itself flagged for change comparison.
            SourceField(sdbExtra => sdbExtra.Id)
                .IsEqualTo(confCostCenter => confCostCenter.Number)
                .IsPartOfBusinessKey();

            SourceField(sdbExtra => sdbExtra.Description)
                .IsEqualTo(confCostCenter => confCostCenter.Description)
                .IsUsedInChangeCompare();

            SourceField(sdbExtra => sdbExtra.Actual_Start_Date)
                .IsEqualTo(confCostCenter => confCostCenter.StartDate)
                .IsUsedInChangeCompare();

            // Actual dates are used, not estimated ones; Actual_Complete_Date fills EndDate.
            SourceField(sdbExtra => sdbExtra.Actual_Complete_Date)
                .IsEqualTo(confCostCenter => confCostCenter.EndDate)
                .IsUsedInChangeCompare();

            SourceField(sdbExtra => sdbExtra.Extra_Notes)
                .IsEqualTo(confCostCenter => confCostCenter.Notes)
                .IsUsedInChangeCompare();

            // Fixed values, outside change comparison.
            DestinationField(dest => dest.Active, false).TransformsDirectlyTo(true);
            DestinationField(dest => dest.Deleted, false).TransformsDirectlyTo(false);
        }
    }
}
