/*
 * Holds a smaller cost code record with ten properties that share their names and types with
 * JcmMasterCostCodeTm, plus twelve Category_ strings that the full type lacks. Values can be
 * copied between the two by matching property names.
 */
using System;

namespace PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline
{

    public class JcmMasterCostCodeTmLite
    {
#pragma warning disable 1591

        [UniqueIdentifier]
        public string Job { get; set; }

        public string Extra { get; set; }

        public string Cost_Code { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// This is Int32 here too, so a value copied from the full type needs no conversion, and an
        /// unset one reads as 0.
        /// </summary>
        public Int32 Group_Cost_Code { get; set; }

        public string Status { get; set; }

        public string Production_Unit_Desc { get; set; }

        public string Accumulate_As { get; set; }

        public Double? Revised_Prodctn_Units_Est { get; set; }

        public Double? Total_Labor_Units_Est { get; set; }

        /// <summary>
        /// Category_1 through Category_12 are plain strings with no counterpart in
        /// JcmMasterCostCodeTm, and each starts as null.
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

#pragma warning restore 1591
    }
}
