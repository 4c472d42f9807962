/*
 * Maps a Selrotix contract item to a conformed contract item. Descriptive, quantity and price
 * fields copy across, the contract reference is found through the item's master contract, and the
 * Deleted flag is mapped only in the updates-only definition.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;
using PriviNia.Core.SqlGenerator;
using ContractItem = PriviNia.Partners.Selrotix.Models.ContractItem;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class ContractItemToConformedContractItem : ViewpointTableRelationshipDefinitionBase<ContractItem, PriviNia.Core.ConformedDbModels.ContractItem>
    {
        public ContractItemToConformedContractItem(int serviceId, int organizationId, SyncOptions syncOptions, PriviNia.Core.AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {

        }

        public ContractItemToConformedContractItem(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, PriviNia.Core.AccountDbContext conformedContext, ViewpointContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
        {

        }

        public override void DefineObjectRelationshipsForUpdatesOnly()
        {
            SourceField(a => a.Deleted).IsEqualTo(b => b.Deleted).IsUsedInChangeCompare();
        }


        public override void DefineObjectRelationship()
        {
            SourceField(a => a.ItemNumber).IsEqualTo(b => b.Number).IsUsedInChangeCompare();
            // KeyId feeds ContractItemOrder but, unlike the other mapped fields here, is not
            // marked for change comparison.
            SourceField(a => a.KeyId).IsEqualTo(b => b.ContractItemOrder);
            SourceField(a => a.Description).IsEqualTo(b => b.Description).IsUsedInChangeCompare();
            SourceField(a => a.OrigContractUnits).IsEqualTo(b => b.Quantity).IsUsedInChangeCompare();
            SourceField(a => a.OrigContractAmt).IsEqualTo(b => b.Amount).IsUsedInChangeCompare();
            SourceField(a => a.OrigUnitPrice).IsEqualTo(b => b.UnitCost).IsUsedInChangeCompare();
            SourceField(a => a.UnitOfMeasure).IsEqualTo(b => b.UnitOfMeasure).IsUsedInChangeCompare();
            // Joins the item to its master contract by ServiceDbId and requires the master
            // contract to belong to the same organization as the item.
            var contract = InnerJoin<MasterContract>().On<ContractItem>(SourceTable, (contract, item) => 
                contract.ServiceDbId == item.MasterContractSdbId && 
                contract.OrganizationId == item.OrganizationId);
            // The conformed Contract tied to that master contract supplies Contract_Id. The
            // conformed item therefore points at the conformed contract rather than at the master
            // contract row.
            var invCont = ConformedTableFor<Contract>(contract);
            SourceField<Contract>(invCont, a => a.Id).IsEqualTo(b => b.Contract_Id).IsUsedInChangeCompare();
        }
    }
}
