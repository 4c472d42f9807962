/*
 * Maps Sage 100 Contractor ledger accounts onto conformed ChartOfAccount rows, keyed by account Id
 * as Number. Before declaring fields, it reads from the service database the ledger setup with the
 * latest fiscal year end, and the control accounts that have subaccounts. Those values are fixed
 * into the CanPostTo rule when the definition is built.
 */
using System.Linq;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Conformed
{
	public class LedgerAccountsToChartOfAccounts : Sage100ContractorConformedRelationship<LedgerAccount, ChartOfAccount>
    {
        public LedgerAccountsToChartOfAccounts(int serviceId, int organizationId, PriviNia.Core.ConfigModels.Synchronizer.SyncOptions syncOptions, PriviNia.Core.AccountDbContext conformedContext) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            base.DefineObjectRelationship();

            // This is the latest setup by FiscalYearEndDate for this organization. It is null when
            // none exists, which selects the simpler CanPostTo rule below.
            var ledgerAccounts = ServiceDatabaseContext.LedgerSetupValues.OrderByDescending(o => o.FiscalYearEndDate).FirstOrDefault(l => l.OrganizationId == OrganizationId);

            // Get sub accounts
            var ledgerSubAcctParentIds = ServiceDatabaseContext.LedgerSubaccounts
                .Where(l => l.OrganizationId == OrganizationId)
                .Select(s => s.ControlAccount.ToString())
                .ToList();

            SourceField(s => s.ShortName).IsEqualTo(c => c.Name).IsUsedInChangeCompare();
            SourceField(s => s.AccountName).IsEqualTo(c => c.Description).IsUsedInChangeCompare();
            SourceField(s => s.VelrilinAccountTypeId).IsEqualTo(c => c.Class).IsUsedInChangeCompare();

            // CanPostTo is not read from a column; it is built by one of the three rules below.
            var canPostTo = DestinationField(d => d.CanPostTo, false);
            if (ledgerAccounts == null)
            {
                canPostTo.From(SourceTable, s => !s.IsSubAccount);
            }
            else
            {
                if (ledgerSubAcctParentIds.Count == 0)
                {
                    // When setup values exist but no subaccounts do, every account is postable.
                    canPostTo.TransformsDirectlyTo(true);
                }
                else
                {
                    // Conditions are taken in order. WIP and direct-expense accounts are blocked
                    // only if they control subaccounts, and equipment/shop accounts and the
                    // dedicated AP and AR accounts are always blocked. Anything else is postable
                    // unless it is itself a subaccount. For example, with a WIP range of
                    // 1000–1999, account "1500" gets false if a subaccount lists it as its control
                    // account; without one, it falls through to Else.
                    canPostTo.Case()
                        .When(SourceTable, s => int.Parse(s.Id) >= ledgerAccounts.WIPAssetsAccountRangeMin
                            && int.Parse(s.Id) <= ledgerAccounts.WIPAssetsAccountRangeMax && ledgerSubAcctParentIds.Contains(s.Id)).Then(false)
                        .When(SourceTable, s => int.Parse(s.Id) >= ledgerAccounts.DirectExpenseAccountRangeMin
                            && int.Parse(s.Id) <= ledgerAccounts.DirectExpenseAccountRangeMax && ledgerSubAcctParentIds.Contains(s.Id)).Then(false)
                        .When(SourceTable, s => int.Parse(s.Id) >= ledgerAccounts.EquipOrShopExpenseAccountMin
                            && int.Parse(s.Id) <= ledgerAccounts.EquipOrShopExpenseAccountMax).Then(false)
                        .When(SourceTable, s => int.Parse(s.Id) == ledgerAccounts.DedicatedAPAccount).Then(false)
                        .When(SourceTable, s => int.Parse(s.Id) == ledgerAccounts.DedicatedARAccount).Then(false)
                        .Else(SourceTable, s => !s.IsSubAccount);
                }
            }
            canPostTo.IsUsedInChangeCompare();

            SourceField(s => s.Id).IsEqualTo(c => c.Number).IsUsedInChangeCompare().IsPartOfBusinessKey();
            // Accounts without a type Id are left out, as are rows from other organizations.
            SourceWhere(s => s.VelrilinAccountTypeId != null && s.OrganizationId == OrganizationId);
        }
    }
}
