/*
 * Maps rows of the paypst table to a payroll position with its description, department, notes and
 * three wage account numbers.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("paypst")]
    public class PayrollPosition
    {
        [Column("[_idnum]")]
        public Guid? Id { get; set; }
        [Column("recnum")]
        public int Recnum { get; set; }
        [Column("pstnme")]
        public string Description { get; set; }
        /// <summary>
        /// JobWageAccount and OtherWageAccount are non-nullable, so a new instance holds 0 for
        /// them, while EquipShopWageAccount can be null.
        /// </summary>
        [Column("jobact")]
        public int JobWageAccount { get; set; }
        [Column("eqpact")]
        public int? EquipShopWageAccount { get; set; }
        [Column("othact")]
        public int OtherWageAccount { get; set; }
        [Column("dptmnt")]
        public int? Department { get; set; }
        [Column("ntetxt")]
        public string Notes { get; set; }
    }
}
