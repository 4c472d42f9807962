/*
 * Maps conformed contract change order items into Viewpoint change order item records. The item's
 * number, description, units, unit price, amount, day change and notes are copied directly. The
 * parent change order and the contract item are reached by inner joins on the conformed side. Left
 * joins to their Viewpoint records then supply ids, codes, approval data and job and contract
 * references. Every field in DefineObjectRelationship is marked for change comparison. The company
 * number from the group configuration is set only in the insert-only setup.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ServiceDatabase;
using PriviNia.Core.SqlGenerator;
using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
    public class ConformedContractChangeOrderItemToChangeOrderItem : ViewpointConformedToSdbRelationship<ContractChangeOrderItem, Models.ContractChangeOrderItem>
    {
        public ConformedContractChangeOrderItemToChangeOrderItem(int serviceId, Models.CompanyGroupConfiguration companyGroupConfig, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
            (GroupConfig) = (companyGroupConfig);

        }
        /// <summary>
        /// This constructor takes a ready execution context, table provider and contexts. The other
        /// one lets the base create them from the service and organization ids.
        /// </summary>
        public ConformedContractChangeOrderItemToChangeOrderItem(Models.CompanyGroupConfiguration companyGroupConfig, ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext) 
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
            GroupConfig = companyGroupConfig;
        }

        private Models.CompanyGroupConfiguration GroupConfig { get; }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            base.DefineObjectRelationshipForInsertsOnly();
            // GroupConfig must not be null when this runs, because its CompanyId is read right
            // away.
            DestinationField(x => x.Company, false).TransformsDirectlyTo(GroupConfig.CompanyId);
        }
        public override void DefineObjectRelationship()
        {
            SourceField(a => a.Number).IsEqualTo(b => b.ApprovedChangeOrderItemNumber).IsUsedInChangeCompare();
            // Only the first 60 characters of the conformed description are mapped and compared.
            // Two descriptions that differ only after character 60 therefore show no change.
            SourceField(a => a.Description.Substring(0, 60)).IsEqualTo(b => b.Description).IsUsedInChangeCompare();
            SourceField(a => a.ContractUnits).IsEqualTo(b => b.ContractUnits).IsUsedInChangeCompare();
            SourceField(a => a.ContUnitPrice).IsEqualTo(b => b.ContUnitPrice).IsUsedInChangeCompare();
            SourceField(a => a.ContractAmount).IsEqualTo(b => b.ContractAmount).IsUsedInChangeCompare();
			//BATCHED TIME CHANGE ORDER CHANGES WILL GET NULL....
			SourceField(a => a.ChangeInDays ?? 0).IsEqualTo(b => b.ChangeDays).IsUsedInChangeCompare();
			SourceField(a => a.Notes).IsEqualTo(b => b.Notes).IsUsedInChangeCompare();



            // Both Id and Organization_Id must match. An item with no conformed change order in
            // its organization is dropped by this inner join.
            TableJoinWithPredicate<ContractChangeOrder, ContractChangeOrderItem> conformedContractChangeOrder = InnerJoin<ContractChangeOrder>().On(SourceTable,
                (contract, item) => contract.Id == item.ContractChangeOrder_Id && contract.Organization_Id == item.Organization_Id);
            // This is a left join, so an item whose change order has no Viewpoint record yet is
            // still kept. In that case every field read from dbChangeOrder below is null.
            ITable<Models.ContractChangeOrder> dbChangeOrder = SdbTableFor<Models.ContractChangeOrder>(conformedContractChangeOrder, JoinType.Left);
            SourceField(dbChangeOrder, a => a.ServiceDbId).IsEqualTo(b => b.ContractChangeOrderSdbId).IsUsedInChangeCompare();
            //+ Added mapping ApprovedMonth to ApprovalDate
            SourceField(dbChangeOrder, a => a.ApprovalDate).IsEqualTo(b => b.ApprovedMonth).IsUsedInChangeCompare();
            // The approved change order number and the job references come from the Viewpoint
            // change order, not from the item itself. The item therefore takes these values from
            // its parent.
            SourceField(dbChangeOrder, a => a.ApprovedChangeOrderNumber).IsEqualTo(b => b.ApprovedChangeOrderNumber).IsUsedInChangeCompare();
            SourceField(dbChangeOrder, a => a.JobCode).IsEqualTo(b => b.JobCode).IsUsedInChangeCompare();
            SourceField(dbChangeOrder, a => a.JobSdbId).IsEqualTo(b => b.JobSdbId).IsUsedInChangeCompare();


            // The contract references also come from the parent change order.
            SourceField(dbChangeOrder, a => a.ContractSdbId).IsEqualTo(b => b.ContractSdbId).IsUsedInChangeCompare();
            SourceField(dbChangeOrder, a => a.ContractCode).IsEqualTo(b => b.ContractCode).IsUsedInChangeCompare();
            // ADD mapping to ContractItemSdbId
            TableJoinWithPredicate<ContractItem, ContractChangeOrderItem> conformedContractItem = InnerJoin<ContractItem>().On(SourceTable,
                (contract, item) => contract.Id == item.ContractItem_Id && contract.Organization_Id == item.Organization_Id);
            // The contract item lookup works like the change order lookup: the conformed
            // ContractItem is required and the Viewpoint record is optional. The Viewpoint record
            // supplies ContractItemSdbId and ContractItemCode.
            ITable<Models.ContractItem> dbContractItem = SdbTableFor<Models.ContractItem>(conformedContractItem, JoinType.Left);
            SourceField(dbContractItem, a => a.ServiceDbId).IsEqualTo(b => b.ContractItemSdbId).IsUsedInChangeCompare();
            // Added mapping ItemNumber to ContractItemCode
            SourceField(dbContractItem, a => a.ItemNumber).IsEqualTo(b => b.ContractItemCode).IsUsedInChangeCompare();
        }
    }

}
