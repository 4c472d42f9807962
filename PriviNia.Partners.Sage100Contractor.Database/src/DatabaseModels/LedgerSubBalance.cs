/*
 * Maps rows of the subbal table, each holding a balance for one ledger account and subaccount in a
 * given posting year and period, linked to another record by a Guid reference.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("subbal")]
    public class LedgerSubBalance
    {
        [Column("[_idnum]")]
        public Guid? Id { get; set; }
        [Column("[_idref]")]
        public Guid? LedgerReference { get; set; }
        [Column("[recnum]")]
        public int? RecordNumber { get; set; }
        [Column("[ctract]")]
        public int LedgerAccount { get; set; }
        [Column("[subact]")]
        public int LedgerSubAccount { get; set; }
        [Column("[postyr]")]
        public int? PostYear { get; set; }
        [Column("[actprd]")]
        public int? Period { get; set; }
        [Column("[balnce]")]
        public decimal? Balance { get; set; }
        /// <summary>
        /// This property has only a getter, which always returns 0.00, so no value can be assigned
        /// to it and the budget column's contents never reach this object.
        /// </summary>
        [Column("[budget]")]
        public decimal? Budget { get => 0.00M; }
    }
}
