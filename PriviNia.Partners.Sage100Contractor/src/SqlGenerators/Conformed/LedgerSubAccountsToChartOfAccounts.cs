/*
 * Maps ledger subaccounts onto conformed ChartOfAccount rows, each built from the subaccount plus
 * its control ledger account. An inner join to the control account supplies the number prefix, the
 * description and the class. A second join finds the conformed chart row that
 * LedgerAccountsToChartOfAccounts writes for that control account, which becomes the parent.
 * CanPostTo comes from the latest ledger setup values, read once while the definition is built.
 */
using System.Linq;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Conformed
{
	public class LedgerSubaccountsToChartOfAccounts : Sage100ContractorConformedRelationship<LedgerSubaccount, ChartOfAccount>
    {
        public LedgerSubaccountsToChartOfAccounts(int serviceId, int organizationId, PriviNia.Core.ConfigModels.Synchronizer.SyncOptions syncOptions, PriviNia.Core.AccountDbContext conformedContext) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            base.DefineObjectRelationship();
            
            // Because this is an inner join, a subaccount produces no row if its control account
            // is missing, belongs to another organization or has no type Id. This matches the
            // filter the parent mapping applies.
            var ledgerAccountJoin = InnerJoin<LedgerAccount>().On<LedgerSubaccount>(SourceTable, (ledgerAccount, ledgerSubaccount) => ledgerAccount.Id == ledgerSubaccount.ControlAccount.ToString() && ledgerAccount.OrganizationId == OrganizationId && ledgerSubaccount.OrganizationId == OrganizationId && ledgerAccount.VelrilinAccountTypeId != null);

            // Create chart of account fields
            SourceField<LedgerAccount, LedgerSubaccount>(ledgerAccountJoin, SourceTable, (ledgerAccount, subAccount) => ledgerAccount.Id + "-" + subAccount.RecordNumber).IsEqualTo(c => c.Number).IsUsedInChangeCompare().IsPartOfBusinessKey();
            // The Number above joins the control Id and RecordNumber, so control "1500" with
            // record 3 gives "1500-3". Description likewise reads as "AccountName - ShortName".
            SourceField<LedgerAccount, LedgerSubaccount>(ledgerAccountJoin, SourceTable, (ledgerAccount, subAccount) => ledgerAccount.AccountName + " - " + subAccount.ShortName).IsEqualTo(c => c.Description).IsUsedInChangeCompare();
            SourceField<LedgerAccount, LedgerSubaccount>(ledgerAccountJoin, SourceTable, (ledgerAccount, subAccount) => subAccount.ShortName).IsEqualTo(c => c.Name).IsUsedInChangeCompare();
            SourceField<LedgerAccount>(ledgerAccountJoin, la => la.VelrilinAccountTypeId).IsEqualTo(c => c.Class).IsUsedInChangeCompare();
            //Using a LEFT JOIN to ensure ParentId is NULL if no match is found
            var parentAccountJoin = LeftJoin<ChartOfAccount>().On<LedgerSubaccount>(SourceTable, (ca, src) => ca.Number.ToString() == src.ControlAccount.ToString() && ca.Organization_Id == OrganizationId);
            // ParentId is the conformed Id of the chart row whose Number equals the control
            // account. It is filled only once that parent row exists for this organization.
            SourceField<ChartOfAccount>(parentAccountJoin, ca => ca.Id).IsEqualTo(src => src.ParentId).IsUsedInChangeCompare();

            var ledgerAccounts = ServiceDatabaseContext.LedgerSetupValues.OrderByDescending(o => o.FiscalYearEndDate).FirstOrDefault(l => l.OrganizationId == OrganizationId);

            var canPostTo = DestinationField(d => d.CanPostTo, false);
            if (ledgerAccounts == null)
            {
                // Without setup values, no control account can be classified, so every subaccount
                // is postable.
                canPostTo.TransformsDirectlyTo(true);
            }
            else
            {
                    // Unlike the parent mapping, WIP and direct-expense ranges are not checked
                    // here, so their subaccounts stay postable. Only subaccounts under
                    // equipment/shop accounts or the dedicated AP or AR account get false.
                    canPostTo.Case()
                        .When(SourceTable, s => s.ControlAccount >= ledgerAccounts.EquipOrShopExpenseAccountMin
                            && s.ControlAccount <= ledgerAccounts.EquipOrShopExpenseAccountMax).Then(false)
                        .When(SourceTable, s => s.ControlAccount == ledgerAccounts.DedicatedAPAccount).Then(false)
                        .When(SourceTable, s => s.ControlAccount == ledgerAccounts.DedicatedARAccount).Then(false)
                        .Else(true);
            }
            canPostTo.IsUsedInChangeCompare();
        }
    }
}
