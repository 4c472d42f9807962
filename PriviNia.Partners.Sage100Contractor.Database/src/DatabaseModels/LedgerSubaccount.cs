/*
 * Maps rows of the lgrsub table to a subaccount under a control account, holding its short and
 * long names, three nullable balances and notes.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("lgrsub")]
    public class LedgerSubaccount
    {
        /// <summary>
        /// Unlike most models here, Id is a non-nullable Guid, and these column names are written
        /// without square brackets.
        /// </summary>
        [Column("_idnum")]
        public Guid Id { get; set; }
        [Column("recnum")]
        public int RecordNumber { get; set; }
        
        [Column("shtnme")]
        public string ShortName { get; set; }
        
        [Column("lngnme")]
        public string LongName { get; set; }
        [Column("ctract")]
        public int ControlAccount { get; set; }
        [Column("begbal")]
        public decimal? BeginningBalance { get; set; }
        [Column("endbal")]
        public decimal? EndingBalance { get; set; }
        [Column("strbal")]
        public decimal? StartingBalance { get; set; }
        [Column("ntetxt")]
        public string Notes { get; set; }
    }
}
