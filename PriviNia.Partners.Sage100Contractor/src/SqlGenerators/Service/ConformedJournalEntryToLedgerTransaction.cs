/*
 * Declares the header-level mapping from a conformed journal entry to a ledger transaction. It
 * copies number, description, notes and date, and marks each for change comparison. The line
 * mapping reaches LedgerTransaction from the journal entry through SdbTableFor to fill
 * LedgerTransaction_Id.
 */
using SqlGenerator;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.Extensions;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Service
{
    public class ConformedJournalEntryToLedgerTransaction : Sage100ContractorServiceRelationship<JournalEntry, LedgerTransaction >
    {
        public ConformedJournalEntryToLedgerTransaction(int serviceId, int organizationId, SyncOptions syncOptions)
            : base(serviceId, organizationId, syncOptions)
        {
        }

        public override void DefineObjectRelationship()
        {
            // Download is forced to true, as in the line mapping.
            DestinationField(dest => dest.Download, false).TransformsDirectlyTo(true);
            // Despite their line-item names, these lambda parameters are a JournalEntry and a
            // LedgerTransaction. Number feeds TransactionNumber.
            SourceField(journalEntryLineItem => journalEntryLineItem.Number).IsEqualTo(ledgerTransactionLineItem => ledgerTransactionLineItem.TransactionNumber).IsUsedInChangeCompare();
            SourceField(journalEntryLineItem => journalEntryLineItem.Description).IsEqualTo(ledgerTransactionLineItem => ledgerTransactionLineItem.Description).IsUsedInChangeCompare();
            SourceField(journalEntryLineItem => journalEntryLineItem.Notes).IsEqualTo(ledgerTransactionLineItem => ledgerTransactionLineItem.Notes).IsUsedInChangeCompare();
            SourceField(journalEntryLineItem => journalEntryLineItem.Date).IsEqualTo(ledgerTransactionLineItem => ledgerTransactionLineItem.Date).IsUsedInChangeCompare();
            
        }
    }
}
