/*
 * Declares the mapping from conformed journal entry lines to ledger transaction line items. Each
 * line is inner-joined to its journal entry to find the header's ledger transaction. It is also
 * left-joined to its chart-of-accounts entry, and from that entry both a ledger subaccount and a
 * ledger account are looked up. A further join from the subaccount to its control account gives
 * Account_Id a fallback value.
 */
using System;
using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.Extensions;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Service
{
    public class ConformedJournalEntryLineToLedgerTransactionLineItem : Sage100ContractorServiceRelationship<JournalEntryLineItem, LedgerTransactionLineItem>
    {
        public ConformedJournalEntryLineToLedgerTransactionLineItem(int serviceId, int organizationId, SyncOptions syncOptions)
            : base(serviceId, organizationId, syncOptions)
        {
        }

        public override void DefineObjectRelationship()
        {
            // The inner join drops lines whose journal entry is missing or belongs to another
            // organization. The filter uses this mapping's OrganizationId, not the line's.
            var journalEntryWithLine = InnerJoin<JournalEntry>().On<JournalEntryLineItem>(SourceTable, (journalEntry, journalEntryLineItem) => journalEntry.Id == journalEntryLineItem.JournalEntry_Id && journalEntry.Organization_Id == OrganizationId );
            var ledgerTransaction = SdbTableFor<LedgerTransaction>(journalEntryWithLine);
            SourceField<LedgerTransaction>(ledgerTransaction, ledger => ledger.ServiceDbId).IsEqualTo(ledgerTransactionLineItem => ledgerTransactionLineItem.LedgerTransaction_Id).IsUsedInChangeCompare();

            var ledgerAcountWithJournalLine = LeftJoin<ChartOfAccount>().On<JournalEntryLineItem>(SourceTable, (ca, src) => ca.Id == src.Account_Id && ca.Organization_Id == OrganizationId);
            var ledgerSubAccount = SdbTableFor<LedgerSubaccount>(ledgerAcountWithJournalLine);
            // Both tables hang off the same chart-account join, so a line may match a subaccount,
            // an account, or neither.
            var sdbLedgerAccount = SdbTableFor<LedgerAccount>(ledgerAcountWithJournalLine);

            // ControlAccount is converted with ToString before it is compared with the account's
            // Id.
            var accountxSubaccountWithJournalLine = LeftJoin<LedgerAccount>().On<LedgerSubaccount>(ledgerSubAccount, (account, subaccount) => account.Id == subaccount.ControlAccount.ToString() && account.OrganizationId == subaccount.OrganizationId);

            SourceField<LedgerSubaccount>(ledgerSubAccount, ledger => ledger.ServiceDbId).IsEqualTo(ledgerTransactionLineItem => ledgerTransactionLineItem.Subaccount_Id).IsUsedInChangeCompare();
            // Account_Id prefers the account matched directly from the chart account. If that is
            // null, for example when the chart account maps only to a subaccount, it uses the
            // ServiceDbId of that subaccount's control account.
            SourceField<LedgerAccount, LedgerAccount>(sdbLedgerAccount, accountxSubaccountWithJournalLine, (account, ledgerAccount) => account == null ? ledgerAccount.ServiceDbId : account.ServiceDbId).IsEqualTo(ledgerTransactionLineItem => ledgerTransactionLineItem.Account_Id).IsUsedInChangeCompare();
           
            // Download is set to true for every mapped line.
            DestinationField(dest => dest.Download, false).TransformsDirectlyTo(true);
            SourceField(journalEntryLineItem => journalEntryLineItem.Description).IsEqualTo(ledgerTransactionLineItem => ledgerTransactionLineItem.Description).IsUsedInChangeCompare();
            SourceField(journalEntryLineItem => journalEntryLineItem.Amount).IsEqualTo(ledgerTransactionLineItem => ledgerTransactionLineItem.Amount).IsUsedInChangeCompare();
            SourceField(journalEntryLineItem => journalEntryLineItem.Type).IsEqualTo(ledgerTransactionLineItem => ledgerTransactionLineItem.Type).IsUsedInChangeCompare();
        }

        
    }
}
