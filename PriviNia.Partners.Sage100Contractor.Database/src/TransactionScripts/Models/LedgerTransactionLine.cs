using System;
namespace PriviNia.Partners.Sage100Contractor.Database.TransactionScripts.Models
{
    /// <summary>
    /// Record for one line of a ledger transaction. A line normally carries either a debit or a
    /// credit amount; both are plain decimals, so an unset side reads as zero rather than null.
    /// </summary>
    public class LedgerTransactionLine
    {
        /// <summary>
        /// A guid for the ledger transaction line. This value is not used to link to an existing ledger transaction line.
        /// </summary>
        public Guid _idnum { get; set; }
        /// <summary>
        /// A guid referencing the id of the Ledger Transaction table (LgrTrn).
        /// </summary>
        public Guid _idref { get; set; }
        /// <summary>
        /// Record number for the Ledger Transaction Line table (LgrTrX). This value is not used to link to a an existing ledger transaction line.
        /// </summary>
        public long recnum { get; set; }
        /// <summary>
        /// Line number for the Ledger Transaction Line table (LgrTrX). Starts at 1.
        /// </summary>
        public int linnum { get; set; }
        /// <summary>
        /// Description of the ledger transaction line. Field length is a maximum of 40 characters.
        /// </summary>
        public string dscrpt { get; set; }
        /// <summary>
        /// Ledger account number being credited/debited by the ledger transaction line. If credit, gets subtracted from balance of the account. Otherwise debit, it gets
        /// added to the balance of the account.
        /// </summary>
        public long lgract { get; set; }
        /// <summary>
        /// Sub account of the ledger account, if any. Default is no subaccount.
        /// </summary>
        public long? subact { get; set; }
        /// <summary>
        /// The debit amount of the ledger transaction line.
        /// </summary>
        public decimal dbtamt { get; set; }
        /// <summary>
        /// The credit amount of the ledger transaction line.
        /// </summary>
        public decimal crdamt { get; set; }
        /// <summary>
        /// User defined field. If unspecified, the value placed will be 'DEFAULT'. Field length max is 20 characters.
        /// </summary>
        public string usrdf1 { get; set; }
        /// <summary>
        /// Date when the ledger transaction line entry was inserted.
        /// </summary>
        public DateTime? insdte { get; set; }
        /// <summary>
        /// Record inserter username.
        /// </summary>
        public string insusr { get; set; }
        /// <summary>
        /// Record update date.
        /// </summary>
        public DateTime? upddte { get; set; }
        /// <summary>
        /// Record updator username.
        /// </summary>
        public string updusr { get; set; }
    }
}
