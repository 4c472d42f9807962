/*
 * Maps Selrotix master contracts onto conformed contracts by copying dates, retainage,
 * description, number and notes, and sets the status to a fixed value. Only source rows with
 * ContractStatus equal to 1 take part. Deleted is declared only in the updates-only override.
 */
#region

using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;

#endregion

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class
        MasterContractToConformedContract : ViewpointTableRelationshipDefinitionBase<MasterContract, Contract>
    {
        public MasterContractToConformedContract(int serviceId, int organizationId, SyncOptions syncOptions,
            Core.AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions,
            conformedContext)
        {
        }

        public MasterContractToConformedContract(ISqlGeneratorExecutionContext executionContext,
            ITableProvider tableProvider, Core.AccountDbContext conformedContext, ViewpointContext sdbContext) : base(
            executionContext,
            tableProvider, conformedContext, sdbContext)
        {
        }

        public override void DefineObjectRelationshipsForUpdatesOnly()
        {
            SourceField(a => a.Deleted).IsEqualTo(b => b.Deleted).IsUsedInChangeCompare();
        }

        public override void DefineObjectRelationship()
        {
            // Every pairing in this method except Notes is flagged for change comparison.
            SourceField(a => a.StartDate).IsEqualTo(b => b.StartDate)
                .IsUsedInChangeCompare();
            SourceField(a => a.ProjCloseDate).IsEqualTo(b => b.ProjectedEndDate)
                .IsUsedInChangeCompare();
            SourceField(a => a.ActualCloseDate).IsEqualTo(b => b.EndDate)
                .IsUsedInChangeCompare();
            SourceField(a => a.RetainagePercentage).IsEqualTo(b => b.RetainagePercent).IsUsedInChangeCompare();
            SourceField(a => a.Description).IsEqualTo(b => b.Description)
                .IsUsedInChangeCompare();
            SourceField(a => a.ContractNumber).IsEqualTo(b => b.Number).IsUsedInChangeCompare();
            SourceField(a => a.Notes).IsEqualTo(b => b.Notes);

            // Status is not read from the source; each contract written through this mapping gets
            // the literal "Approved".
            DestinationField(a => a.Status, false).TransformsDirectlyTo("Approved");
            // The filter is declared in DefineObjectRelationship rather than in an inserts-only or
            // updates-only override.
            SourceWhere(a => a.ContractStatus == 1);
        }
    }
}
