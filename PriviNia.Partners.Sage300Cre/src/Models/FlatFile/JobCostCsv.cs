/*
 * Defines the job-cost flat-file record as a class of settable properties, plus a CsvHelper map
 * that registers its 17 members with NameIndex values 0 to 16 in declaration order. No converters
 * are attached, so every member, including the two nullable dates and the three decimals, uses
 * CsvHelper's default conversion, without the truncation and M/d/yyyy formatting the commitment
 * map applies.
 */
using CsvHelper.Configuration;
using System;

namespace PriviNia.Partners.Sage300Cre.Models.FlatFile
{
    public class JobCostCsv : Sage300CreBase
    {
        public string RecordId { get; set; }
        public string JobId { get; set; }
        public string ExtraId { get; set; }
        public string CostCode { get; set; }
        public string Category { get; set; }
        public string TransactionType { get; set; }
        public DateTime? TransactionDate { get; set; }
        public DateTime? AccountingDate { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Units and Amount are non-nullable while UnitCost is nullable, so only UnitCost can be
        /// left empty; the other two are zero when never assigned.
        /// </summary>
        public decimal Units { get; set; }
        public decimal? UnitCost { get; set; }
        public decimal Amount { get; set; }
        public string DebitAccount { get; set; }
        public string CreditAccount { get; set; }
        public string Reference1 { get; set; }
        public string Reference2 { get; set; }
        public string StandardItem { get; set; }
    }

    public sealed class JobCostCsvMap : ClassMap<JobCostCsv>
    {
        public JobCostCsvMap()
        {
            Map(m => m.RecordId).NameIndex(0);
            Map(m => m.JobId).NameIndex(1);
            Map(m => m.ExtraId).NameIndex(2);
            Map(m => m.CostCode).NameIndex(3);
            Map(m => m.Category).NameIndex(4);
            Map(m => m.TransactionType).NameIndex(5);
            Map(m => m.TransactionDate).NameIndex(6);
            Map(m => m.AccountingDate).NameIndex(7);
            Map(m => m.Description).NameIndex(8);
            Map(m => m.Units).NameIndex(9);
            Map(m => m.UnitCost).NameIndex(10);
            Map(m => m.Amount).NameIndex(11);
            Map(m => m.DebitAccount).NameIndex(12);
            Map(m => m.CreditAccount).NameIndex(13);
            Map(m => m.Reference1).NameIndex(14);
            Map(m => m.Reference2).NameIndex(15);
            Map(m => m.StandardItem).NameIndex(16);
        }
    }
}
