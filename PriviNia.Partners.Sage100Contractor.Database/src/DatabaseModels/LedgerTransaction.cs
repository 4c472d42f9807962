using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    /// <summary>
    /// Maps lgrtrn, the ledger transaction header. Its lines are kept in LedgerTransactionLines and
    /// point back through _idref.
    /// </summary>
    [Table("lgrtrn")]
    public class LedgerTransaction
    {
        /// <summary>
        /// This property has no Column attribute, so it is a navigation list and not a database
        /// field. Code that builds statements from the mapped columns has to skip it. It is null
        /// until something assigns it.
        /// </summary>
        public List<LedgerTransactionLine> LedgerTransactionLines { get; set; }

        /// <summary>
        /// GUID identity. LedgerTransactionLine.LedgerTransId must hold the same value for each
        /// line of this transaction.
        /// </summary>
        [Column("[_idnum]")]
        public Guid? Id { get; set; }

        /// <summary>
        /// This is the record number for the transaction. This is not the 
        /// TransactionNum and is not gathered by the GUI.[recnum]
        /// </summary>
        [Column("[recnum]")]
        public Int32? RecordNum { get; set; }

        /// <summary>
        /// This is a number assigned internally for the GUI. 
        /// This is REQUIRED. [trnnum]
        /// </summary>
        [Column("[trnnum]")]
        public String TransactionNum { get; set; }

        /// <summary>
        /// The date of the transaction. [trndte]
        /// </summary>
        [Column("[trndte]")]
        public DateTime? Date { get; set; }

        /// <summary>
        /// The main description for the  transaction.[dscrpt]
        /// </summary>
        [Column("[dscrpt]")]
        public String Description { get; set; }

        /// <summary>
        /// The status for the transaction. This is typically alwasy reported as 2. [status]
        /// </summary>
        [Column("[status]")]
        public Int32? Status { get; set; }

        /// <summary>
        /// What is the source of the transaction? [srcnum]
        /// </summary>
        [Column("[srcnum]")]
        public Int32? Source { get; set; }

        /// <summary>
        /// What is the period? [actprd]
        /// </summary>
        [Column("[actprd]")]
        public Int32? Period { get; set; }

        /// <summary>
        /// The date this was entered into the system. [entdte]
        /// </summary>
        [Column("[entdte]")]
        public DateTime? Entered { get; set; }

        /// <summary>
        /// The vendor if any.
        /// </summary>
        [Column("[vndnum]")]
        public Int32? Vendor { get; set; }

        /// <summary>
        /// The person being paid. This is a requirement. [payee1]
        /// </summary>
        [Column("[payee1]")]
        public String Payee { get; set; }

        /// <summary>
        /// This is a second payee but not sure how this is used. [payee2]
        /// </summary>
        [Column("[payee2]")]
        public String Payee2 { get { return ""; } }

        /// <summary>
        /// The first address. [addrs1]
        /// </summary>
        [Column("[addrs1]")]
        public String Address1 { get; set; }

        /// <summary>
        /// This is the second address. [addrs2]
        /// </summary>
        [Column("[addrs2]")]
        public String Address2 { get; set; }

        /// <summary>
        /// This is the city name. [ctynme]
        /// </summary>
        [Column("[ctynme]")]
        public String City { get; set; }

        /// <summary>
        /// The state for the city. [state_]
        /// </summary>
        [Column("[state_]")]
        public String State { get; set; }

        /// <summary>
        /// The user defined. [usrdf1]
        /// </summary>
        [Column("[usrdf1]")]
        public String UserDef1 { get { return ""; } }

        /// <summary>
        /// The user defined 2. [usrdf2]
        /// </summary>
        [Column("[usrdf2]")]
        public String UserDef2 { get { return ""; } }

        /// <summary>
        /// Not sure what this is for. It just shows 0 in the DB. [arcrec]
        /// </summary>
        [Column("[arcrec]")]
        public Int32? ArchiveRecNum { get { return 0; } }

        /// <summary>
        /// If this is a link to an Accounts Payable transaction, this will 
        /// be the link number to that transaction. Click on that and it 
        /// should go into Accounts Payable. [lgrrec]
        /// </summary>
        [Column("[lgrrec]")]
        public Int32? LinkNum { get; set; }

        /// <summary>
        /// This is any notes associated with the transaction. 
        /// This is not required. [ntetxt]
        /// </summary>
        [Column("[ntetxt]")]
        public string Notes { get; set; }

        /// <summary>
        /// This is the zip code for the account. [zipcde]
        /// </summary>
        [Column("[zipcde]")]
        public String Zip { get; set; }

        /// <summary>
        /// The check amount. This has to be totalled up in the transaction 
        /// line items. [chkamt]
        /// </summary>
        [Column("[chkamt]")]
        public decimal? CheckAmount { get; set; }

        /// <summary>
        /// Is this being reconciled? [active]
        /// </summary>
        [Column("[active]")]
        public Int32? ReconciliationInProcess { get { return 0; } }

        /// <summary>
        /// The job cost variance if there is one. [jobvar]
        /// </summary>
        [Column("[jobvar]")]
        public decimal? JobCostVariance { get { return 0.00M; } }

        /// <summary>
        /// The Equipment cost variance. [eqpvar]
        /// </summary>
        [Column("[eqpvar]")]
        public decimal? EquipmentCostVariance { get { return 0.00M; } }

        /// <summary>
        /// The WIP cost variance if there is one. [wipvar]
        /// </summary>
        [Column("[wipvar]")]
        public decimal? WIPCostVariance { get { return 0.00M; } }

        /// <summary>
        /// Cleared creditcard reconciliation. [ccrclr]
        /// </summary>
        [Column("[ccrclr]")]
        public Int32? ClearedCreditCardReconcil { get { return 0; } }

        /// <summary>
        /// The active in creditcard reconciliation. [ccract]
        /// </summary>
        [Column("[ccract]")]
        public Int32? ActiveInCreditCardReconcil { get { return 0; } }

        /// <summary>
        /// The edit void reference. [vodrec]
        /// </summary>
        [Column("[vodrec]")]
        public Int32? EditVoidReference { get { return 0; } }

        /// <summary>
        /// The posting year of the transaction. [postyr]
        /// </summary>
        [Column("[postyr]")]
        public Int32? PostingYear { get; set; }

        /// <summary>
        /// This is any amount for 1099 items. [amt199]
        /// </summary>
        [Column("[amt199]")]
        public decimal? Amount1099 { get; set; }

        /// <summary>
        /// This is the order number if there is one. [pchord]
        /// </summary>
        [Column("[pchord]")]
        public String OrderNum { get; set; } = "";

        /// <summary>
        /// This is the user name. [usrnme]
        /// </summary>
        [Column("[usrnme]")]
        public String User { get; set; } = @"EXAMPLEDOMAIN\jdoe";
    }
}
