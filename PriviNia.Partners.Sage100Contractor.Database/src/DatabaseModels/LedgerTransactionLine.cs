using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    /// <summary>
    /// Maps lgtnln, one debit or credit line of a ledger transaction.
    /// </summary>
    [Table("lgtnln")]
    public class LedgerTransactionLine
    {
        /// <summary>
        /// GUID identity of the line itself. This is not the parent link.
        /// </summary>
        [Column("[_idnum]")]
        public Guid? Id { get; set; }

        /// <summary>
        /// The reference id back to the parent LedgerTransaction. [_idref]
        /// </summary>
        [Column("[_idref]")]
        public Guid? LedgerTransId { get; set; }

        /// <summary>
        /// Record number of the parent transaction, by analogy with RecordNum on LedgerTransaction.
        /// It is not a line counter, which is LineNum.
        /// </summary>
        [Column("[recnum]")]
        public Int32? RecordNum { get; set; }

        /// <summary>
        /// The line number. [linnum]
        /// </summary>
        [Column("[linnum]")]
        public Int32? LineNum { get; set; }

        /// <summary>
        /// The yet another description. [dscrpt]
        /// </summary>
        [Column("[dscrpt]")]
        public String Description { get; set; }

        /// <summary>
        /// The account number for the line item. [lgract]
        /// </summary>
        [Column("[lgract]")]
        public Int32? Account { get; set; }

        /// <summary>
        /// Subaccounting of the account on the line item. [subact]
        /// </summary>
        [Column("[subact]")]
        public Int32? Subaccount { get; set; }

        /// <summary>
        /// The debit amount. [dbtamt]
        /// </summary>
        [Column("[dbtamt]")]
        public decimal? DebitAmount { get; set; }

        /// <summary>
        /// The credit amount. [crdamt]
        /// </summary>
        [Column("[crdamt]")]
        public decimal? CreditAmount { get; set; }

        /// <summary>
        /// The user defined text. [usrdf1]
        /// </summary>
        [Column("[usrdf1]")]
        public String UserDefined { get { return ""; } }
    }
}
