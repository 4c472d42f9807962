/*
 * Maps cost centers onto conformed cost centers, matching description and code and deriving the
 * active flag from status.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Partners.SeltaZa.Models;
using CostCenter = PriviNia.Partners.SeltaZa.Models.CostCenter;

namespace PriviNia.Partners.SeltaZa.SqlGenerators
{
    public class CostCenterToCostCenter : SeltaZaRelationshipBase<CostCenter, PriviNia.Core.ConformedDbModels.CostCenter>
    {
        public CostCenterToCostCenter(int serviceId, int organizationId, SyncOptions syncOptions, Core.AccountDbContext conformedContext = null) 
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {}

        public override void DefineObjectRelationship()
        {
            // The description is trimmed before comparison, so trailing padding alone never
            // reports a change.
            SourceField(s => s.CostCenterDescription.Trim()).IsEqualTo(d => d.Description).IsUsedInChangeCompare();
            SourceField(s => s.Code).IsEqualTo(d => d.Number).IsUsedInChangeCompare();
            // Only Status "A" gives true; any other value, including null, falls to the Else
            // branch and yields false.
            DestinationField(d => d.Active).Case()
                .When(SourceTable, s => s.Status == "A").Then(true)
                .Else(false);
        }

    }
}
