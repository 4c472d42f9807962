/*
 * Holds a reduced cost code record. It keeps the same identity, status, unit description and two
 * unit estimates as JcmMasterCostCodeTm, plus twelve Category strings the full class lacks.
 * Group_Cost_Code is non-nullable, so a missing value reads as 0.
 */
using System;

namespace PriviNia.Partners.Sage300Cre.Models.Timberline
{
    public class JcmMasterCostCodeTmLite : Sage300CreBase
    {
        public string Job { get; set; }
        public string Extra { get; set; }
        public string Cost_Code { get; set; }
        public string Description { get; set; }
        public int Group_Cost_Code { get; set; }
        public string Status { get; set; }
        public string Production_Unit_Desc { get; set; }
        public string Accumulate_As { get; set; }
        public Double? Revised_Prodctn_Units_Est { get; set; }
        public Double? Total_Labor_Units_Est { get; set; }
        
        /// <summary>
        /// Category_1 through Category_12 are independent nullable strings; an empty slot stays
        /// null.
        /// </summary>
        public string Category_1 { get; set; }
        public string Category_2 { get; set; }
        public string Category_3 { get; set; }
        public string Category_4 { get; set; }
        public string Category_5 { get; set; }
        public string Category_6 { get; set; }
        public string Category_7 { get; set; }
        public string Category_8 { get; set; }
        public string Category_9 { get; set; }
        public string Category_10 { get; set; }
        public string Category_11 { get; set; }
        public string Category_12 { get; set; }
    }
}
