/*
 * Maps conformed purchase order line items onto Sage 100 Contractor purchase order line items.
 * Each foreign key on the line is resolved in two steps. First a left join reaches the conformed
 * parent, account, cost code or cost type, matched on both Id and Organization_Id. Then
 * SdbTableFor reaches that row's service-side counterpart, whose ServiceDbId or ObjectID is copied
 * onto the destination. Quantities and prices are copied directly, and the received, current and
 * canceled amounts start at zero.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;
using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;
using System.Linq.Expressions;
using PurchaseOrderLineItem = PriviNia.Core.ConformedDbModels.PurchaseOrderLineItem;
using PurchaseOrder = PriviNia.Core.ConformedDbModels.PurchaseOrder;
using CostCode = PriviNia.Core.ConformedDbModels.CostCode;
using CostType = PriviNia.Core.ConformedDbModels.CostType;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Service
{
    public class ConformedPurchaseOrderLineItemtoSdbPurchaseOrderLineItem : Sage100ContractorServiceRelationship<PurchaseOrderLineItem, Sage100Contractor.Models.PurchaseOrderLineItem>
    {
        public ConformedPurchaseOrderLineItemtoSdbPurchaseOrderLineItem(int serviceId, int organizationId, SyncOptions syncOptions)
            : base(serviceId, organizationId, syncOptions)
        { }

        public override void DefineObjectRelationship()
        {
            base.DefineObjectRelationship();

            // Organization_Id is part of every join condition, so ids from another organization
            // never match. A line with no parent order still yields a row, because the join is
            // left, but its parent columns are null.
            var conformedPO = LeftJoin<PurchaseOrder>()
                .On(SourceTable, (po, line) => (po.Id == line.PurchaseOrder_Id
                                           && po.Organization_Id == line.Organization_Id));

            var sdbPurchaseOrder = SdbTableFor<Sage100Contractor.Models.PurchaseOrder>(conformedPO);

            // The parent's ObjectID and ServiceDbId together form the line's business key, which
            // ties each line to its service-side purchase order.
            SourceField(sdbPurchaseOrder, sdbPo => sdbPo.ObjectID)
                .IsEqualTo(dest => dest.ParentPurchaseOrderRef)
                .IsPartOfBusinessKey();

            SourceField(sdbPurchaseOrder, sdbPo => sdbPo.ServiceDbId)
                .IsEqualTo(dest => dest.PurchaseOrderSdbId)
                .IsPartOfBusinessKey();

            var conformedAccount = LeftJoin<ChartOfAccount>()
                .On(SourceTable, (account, line) => (line.ChartOfAccount_Id == account.Id
                                                && line.Organization_Id == account.Organization_Id));

            var sdbSubAccount = SdbTableFor<LedgerSubaccount>(conformedAccount);
            var sdbAccount = SdbTableFor<LedgerAccount>(conformedAccount);

            // Reaches the control ledger account of a subaccount. The integer ControlAccount is
            // turned into a string so it can be compared with the string Id of LedgerAccount.
            var sdbAccountWithSubAccount = LeftJoin<LedgerAccount>()
                .On(sdbSubAccount, (account, subaccount) => (account.Id == subaccount.ControlAccount.ToString()
                                                        && account.OrganizationId == subaccount.OrganizationId));

            SourceField(sdbSubAccount, subAcct => subAcct.ServiceDbId)
                .IsEqualTo(dest => dest.LedgerSubaccountSdbId)
                .IsUsedInChangeCompare();

            // When the conformed account has no direct LedgerAccount counterpart, the ledger
            // account is taken from the subaccount's control account instead. For example, an
            // account that maps only to a subaccount with ControlAccount 4000 takes the
            // ServiceDbId of the LedgerAccount whose Id is "4000".
            SourceField(sdbAccount, sdbAccountWithSubAccount, (account, ledgerAccount) => (account == null) ? ledgerAccount.ServiceDbId : account.ServiceDbId)
               .IsEqualTo(dest => dest.LedgerAccountSdbId)
               .IsUsedInChangeCompare();

            SourceField(src => src.Description)
                .IsEqualTo(dest => dest.PartDescription)
                .IsUsedInChangeCompare();

            var conformedCostCode = LeftJoin<CostCode>()
                .On(SourceTable, (costCode, line) => (costCode.Id == line.CostCode_Id
                                                && costCode.Organization_Id == line.Organization_Id));

            var sdbCostCode = SdbTableFor<Models.CostCode>(conformedCostCode);

            SourceField(sdbCostCode, cc => cc.ServiceDbId)
                .IsEqualTo(dest => dest.CostCodeSdbId)
                .IsUsedInChangeCompare();

            var conformedCostType = LeftJoin<CostType>()
                .On(SourceTable, (costType, line) => (costType.Id == line.CostType_Id
                                                && costType.Organization_Id == line.Organization_Id));

            var sdbCostType = SdbTableFor<Sage100Contractor.Models.CostType>(conformedCostType);

            SourceField(sdbCostType, cc => cc.ServiceDbId)
                .IsEqualTo(dest => dest.CostTypeSdbId)
                .IsUsedInChangeCompare();

            SourceField(src => src.Units)
               .IsEqualTo(dest => dest.Quantity)
               .IsUsedInChangeCompare();

            SourceField(src => src.UnitCost)
                .IsEqualTo(dest => dest.Price)
                .IsUsedInChangeCompare();

            SourceField(src => src.Total)
                .IsEqualTo(dest => dest.Total)
                .IsUsedInChangeCompare();

            // LineNumber is copied but left out of the change comparison, unlike the other copied
            // fields.
            SourceField(src => src.LineNumber)
                .IsEqualTo(dest => dest.LineNumber);

            // These three amounts are constants rather than source values, so every mapped line
            // starts with zero received, current and canceled amounts.
            DestinationField(dest => dest.ReceivedAmount, false)
                .TransformsDirectlyTo(0);

            DestinationField(dest => dest.CurrentAmount, false)
                .TransformsDirectlyTo(0);

            DestinationField(dest => dest.CanceledAmount, false)
                .TransformsDirectlyTo(0);
        }
    }
}
