using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    /// <summary>
    /// Maps lgrbal, one balance per ledger account, post year and period. A lookup needs all three
    /// of LedgerAccount, PostYear and Period to select a single row.
    /// </summary>
    [Table("lgrbal")]
    public class LedgerBalance
    {
        /// <summary>
        /// GUID identity of this balance row.
        /// </summary>
        [Column("[_idnum]")]
        public Guid? Id { get; set; }

        /// <summary>
        /// GUID of the row this balance belongs to. The shown code does not set the link itself, so
        /// the caller must assign it.
        /// </summary>
        [Column("[_idref]")]
        public Guid? LedgerReference { get; set; }

        /// <summary>
        /// This is the record number for the balance line. We need this once 
        /// we start adding things so that we only 
        /// get the matching balance. [recnum]
        /// </summary>
        [Column("[recnum]")]
        public Int32? RecordNumber { get; set; }

        /// <summary>
        /// This is the ledger account this balance is for. [lgract]
        /// </summary>
        [Column("[lgract]")]
        public Int32? LedgerAccount { get; set; }

        /// <summary>
        /// This is the post year this balance is for. [postyr]
        /// </summary>
        [Column("[postyr]")]
        public Int32? PostYear { get; set; }

        /// <summary>
        /// This is the post period this balance is for. [actprd]
        /// </summary>
        [Column("[actprd]")]
        public Int32? Period { get; set; }

        /// <summary>
        /// This is the balance for the ledger account for the specific time 
        /// period. [balnce]
        /// </summary>
        [Column("[balnce]")]
        public decimal? Balance { get; set; }

        /// <summary>
        /// Budget is read-only and always 0. A write built from these properties stores zero in
        /// budget, and a read cannot fill it.
        /// </summary>
        [Column("[budget]")]
        public decimal? Budget
        {
            // Having no setter means mapping code that copies into this property cannot change the
            // value.
            get
            {
                // The literal is decimal zero with two places, so the value carries scale 2.
                return 0.00M;
            }
        }
    }
}
