/*
 * Ledger transaction header with date, description, notes and number; LineItems starts as an empty
 * list, so it is not null on a new instance before lines are added.
 */
using System;
using System.Collections.Generic;
using PriviNia.Core.ConformedDbModels;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    public class LedgerTransaction : Sage100ContractorBase
    {
        public DateTime Date { get; set; }
        public string Description { get; set; }
        public string Notes { get; set; }

        public string TransactionNumber { get; set; }

        public virtual ICollection<LedgerTransactionLineItem> LineItems { get; set; } = new List<LedgerTransactionLineItem>();
    }
}
