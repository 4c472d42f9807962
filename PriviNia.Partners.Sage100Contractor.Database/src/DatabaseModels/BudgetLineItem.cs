/*
 * Maps one row of the bdglin table to a plain property bag: a record number, phase and line
 * number, a cost code, and budget amounts split by cost category, each paired with an "original"
 * counterpart column. The class holds no logic, so nothing here derives one value from another or
 * keeps the current and original sets in step.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("bdglin")]
    public class BudgetLineItem
    {
        /// <summary>
        /// Id is the only nullable value type here; every decimal and int below reads as 0 when a
        /// row or new instance leaves it unset, and the strings read as null.
        /// </summary>
        [Column("[_idnum]")]
        public Guid? Id { get; set; }
        [Column("[recnum]")]
        public int Recnum { get; set; }
        [Column("[phsnum]")]
        public int Phase { get; set; }
        [Column("[linnum]")]
        public int LineNumber { get; set; }
        [Column("[cstcde]")]
        public string CostCode { get; set; }
        [Column("[hrsbdg]")]
        public decimal Hours { get; set; }
        [Column("[matbdg]")]
        public decimal Materials { get; set; }
        [Column("[labbdg]")]
        public decimal Labor { get; set; }
        [Column("[eqpbdg]")]
        public decimal Equipment { get; set; }
        [Column("[subbdg]")]
        public decimal Subcontract { get; set; }
        [Column("[othbdg]")]
        public decimal Other { get; set; }
        /// <summary>
        /// The four user-defined cost amounts are decimals, while UserDef1 further down maps a
        /// string column.
        /// </summary>
        [Column("[usrcs6]")]
        public decimal UserDef6 { get; set; }
        [Column("[usrcs7]")]
        public decimal UserDef7 { get; set; }
        [Column("[usrcs8]")]
        public decimal UserDef8 { get; set; }
        [Column("[usrcs9]")]
        public decimal UserDef9 { get; set; }
        /// <summary>
        /// Total is stored as its own column and is not summed from the category amounts above, so
        /// code that changes a category must also set Total if the two are to agree.
        /// </summary>
        [Column("[ttlbdg]")]
        public decimal Total { get; set; }
        [Column("[untdsc]")]
        public string UnitDescription { get; set; }
        [Column("[estunt]")]
        public decimal Quantity { get; set; }
        [Column("[untcst]")]
        public decimal UnitCost { get; set; }
        [Column("[usrdf1]")]
        public string UserDef1 { get; set; }
        [Column("[ntetxt]")]
        public string Notes { get; set; }
        /// <summary>
        /// The org columns mirror the current budget columns one for one, down to quantity and unit
        /// cost at the end.
        /// </summary>
        [Column("[hrsorg]")]
        public decimal OriginalHours { get; set; }
        [Column("[matorg]")]
        public decimal OriginalMaterials { get; set; }
        [Column("[laborg]")]
        public decimal OriginalLabor { get; set; }
        [Column("[eqporg]")]
        public decimal OriginalEquipment { get; set; }
        [Column("[suborg]")]
        public decimal OriginalSubcontract { get; set; }
        [Column("[othorg]")]
        public decimal OriginalOther { get; set; }
        [Column("[cs6org]")]
        public decimal OriginalUserDef6 { get; set; }
        [Column("[cs7org]")]
        public decimal OriginalUserDef7 { get; set; }
        [Column("[cs8org]")]
        public decimal OriginalUserDef8 { get; set; }
        [Column("[cs9org]")]
        public decimal OriginalUserDef9 { get; set; }
        [Column("[ttlorg]")]
        public decimal OriginalTotal { get; set; }
        [Column("[euntor]")]
        public decimal OriginalQuantity { get; set; }
        [Column("[ucstor]")]
        public decimal OriginalUnitCost { get; set; }
    }
}
