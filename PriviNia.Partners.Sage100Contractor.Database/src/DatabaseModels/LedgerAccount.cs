using System;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    /// <summary>
    /// Maps the lgract table, one row per general ledger account. Column names are wrapped in
    /// brackets so a leading underscore or a reserved word stays a valid SQL identifier when the
    /// name is spliced into a statement.
    /// </summary>
    [Table("lgract")]
    public class LedgerAccount
    {
        /// <summary>
        /// Row identity as a GUID. Balance, transaction line and invoice line rows point back to a
        /// parent through an _idref column holding a value like this one.
        /// </summary>
        [Column("[_idnum]")]
        public Guid? Id { get; set; }

        /// <summary>
        /// This is the account number. [lgract]
        /// </summary>
        [Column("[recnum]")]
        public int? AccountNum { get; set; }

        /// <summary>
        /// The short name for the account. [shtnme]
        /// </summary>
        [Column("[shtnme]")]
        public String ShortName { get; set; }

        /// <summary>
        /// The descriptive name for the account. [lngnme]
        /// </summary>
        [Column("[lngnme]")]
        public String AccountName { get; set; }

        /// <summary>
        /// This will tell whether they have none, vendor, or jobs. [subact]
        /// </summary>
        [Column("[subact]")]
        public SubsidiaryType SubsidiaryType { get; set; }

        /// <summary>
        /// If this is a summary account, this is the account that is it's summary account. 
        /// Only if there is some rollup. [sumact]
        /// </summary>
        [Column("[sumact]")]
        public Int64? SummaryAccount { get; set; }

        /// <summary>
        /// The CostType. These are 1-9. 
        /// 1 = Labor
        /// 2 = Equipment
        /// 3 = Materials
        /// 4 = Subcontracts
        /// 5 = Other
        /// 6 = Unit Priced
        /// 7 = Lump Sum
        /// 8 = Change order
        /// 9 = Retainage
        /// [csttyp]
        /// </summary>
        [Column("[csttyp]")]
        public int? CostType { get; set; }

        /// <summary>
        /// The beginning balance. [begbal]
        /// </summary>
        [Column("[begbal]")]
        public decimal? BeginningBalance { get; set; }

        /// <summary>
        /// The ending balance. Not only used for balance sheets. [endbal]
        /// </summary>
        [Column("[endbal]")]
        public decimal? EndingBalance { get; set; }

        /// <summary>
        /// The last check number used. [nxtchk]
        /// </summary>
        [Column("[nxtchk]")]
        public Int64? LastCheck { get; set; }

        /// <summary>
        /// The last deposit number used. [nxtdep]
        /// </summary>
        [Column("[nxtdep]")]
        public Int64? LastDeposit { get; set; }

        /// <summary>
        /// The starting balance. [strbal]
        /// </summary>
        [Column("[strbal]")]
        public decimal? StartingBalance { get; set; }

        /// <summary>
        /// The type of account. This gives you a good idea of what financial 
        /// statement this will appear. 
        /// 1 = Assets
        /// 2 = Liabilities
        /// 3 = Equity
        /// 4 = Income
        /// 5 = Cost of goods sold
        /// [acttyp]
        /// </summary>
        [Column("[acttyp]")]
        public int? AccountType { get; set; }

        /// <summary>
        /// This is the account type. 
        /// D = Debit
        /// C = Credit
        /// B = Both
        /// If this is left that this will warn you is not typically the normal 
        /// way you post here. [dbtcrd]
        /// </summary>
        [Column("[dbtcrd]")]
        public DebitOrCredit DebitOrCredit { get; set; }

        /// <summary>
        /// Any notes that has been entered to note about this account. [ntetxt]
        /// </summary>
        [Column("[ntetxt]")]
        public String Notes { get; set; }

        /// <summary>
        /// If jobs are being tracked with this as a subaccount, is the job 
        /// being treated as a subaccount. [jobsub]
        /// </summary>
        [Column("[jobsub]")]
        public Boolean? JobAsSubaccount { get; set; }

        /// <summary>
        /// Is this a credit card? [iscrcd]
        /// </summary>
        [Column("[iscrcd]")]
        public Boolean? IsCreditCardAccount { get; set; }
    }
}
