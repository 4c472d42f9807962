/*
 * Budget line entity holding current amounts per cost category, hours, quantity and unit cost,
 * with a parallel set of Original fields for the same categories. All amounts are non-nullable
 * decimals, so a missing value reads as zero.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Core.Contracts;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    public class BudgetLineItem : Sage100ContractorBase
    {
        public int Recnum { get; set; }
        public int Phase { get; set; }
        public int LineNumber { get; set; }
        public string CostCode { get; set; }
        public decimal Hours { get; set; }

        public decimal Materials { get; set; }
        public decimal Labor { get; set; }
        public decimal Equipment { get; set; }
        public decimal Subcontract { get; set; }
        public decimal Other { get; set; }
        public decimal UserDef6 { get; set; }
        public decimal UserDef7 { get; set; }
        public decimal UserDef8 { get; set; }
        public decimal UserDef9 { get; set; }

        /// <summary>
        /// Total is stored as given; nothing in this class sums the category fields into it, so
        /// changing one of them does not update Total.
        /// </summary>
        public decimal Total { get; set; }

        public string UnitDescription { get; set; }
        public decimal Quantity { get; set; }
        public decimal UnitCost { get; set; }
        public string UserDef1 { get; set; }
        public string Notes { get; set; }

        /// <summary>
        /// Original fields mirror the current numeric ones one for one; the identifying fields,
        /// UnitDescription, UserDef1 and Notes have no original copy.
        /// </summary>
        public decimal OriginalHours { get; set; }

        public decimal OriginalMaterials { get; set; }
        public decimal OriginalLabor { get; set; }
        public decimal OriginalEquipment { get; set; }
        public decimal OriginalSubcontract { get; set; }
        public decimal OriginalOther { get; set; }
        public decimal OriginalUserDef6 { get; set; }
        public decimal OriginalUserDef7 { get; set; }
        public decimal OriginalUserDef8 { get; set; }
        public decimal OriginalUserDef9 { get; set; }

        public decimal OriginalTotal { get; set; }

        public decimal OriginalQuantity { get; set; }
        public decimal OriginalUnitCost { get; set; }

    }
}
