/*
 * Holds one standard cost code row: the code and its description, three cost accounts, unit
 * descriptions, twelve category slots each with its own unit description, and operator, date and
 * time stamps.
 */
using System;

namespace PriviNia.Partners.Sage300Cre.Models.Timberline
{
    public class JcmMasterStandardCostCodeTm : Sage300CreBase
    {
        public string Cost_Code { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Group_Cost_Code, Send_Cost_to_Billings and Use_Employee_Work_State are non-nullable
        /// ints, so a missing value reads as 0 and cannot be told apart from an explicit 0.
        /// </summary>
        public int Group_Cost_Code { get; set; }

        public string Accumulate_As { get; set; }

        public string Cost_Account_A { get; set; }

        public string Cost_Account_B { get; set; }

        public string Cost_Account_C { get; set; }

        public string Overhead_Table { get; set; }

        public string Production_Unit_Desc { get; set; }

        public string Cost_Unit_Description { get; set; }

        public int Send_Cost_to_Billings { get; set; }

        public int Use_Employee_Work_State { get; set; }

        public string Exempt_Status { get; set; }

        /// <summary>
        /// Category_n and Unit_Description_n pair by index from 1 to 12. There is no array, so code
        /// that walks them must name each property or use reflection.
        /// </summary>
        public string Category_1 { get; set; }

        public string Unit_Description_1 { get; set; }

        public string Category_2 { get; set; }

        public string Unit_Description_2 { get; set; }

        public string Category_3 { get; set; }

        public string Unit_Description_3 { get; set; }

        public string Category_4 { get; set; }

        public string Unit_Description_4 { get; set; }

        public string Category_5 { get; set; }

        public string Unit_Description_5 { get; set; }

        public string Category_6 { get; set; }

        public string Unit_Description_6 { get; set; }

        public string Category_7 { get; set; }

        public string Unit_Description_7 { get; set; }

        public string Category_8 { get; set; }

        public string Unit_Description_8 { get; set; }

        public string Category_9 { get; set; }

        public string Unit_Description_9 { get; set; }

        public string Category_10 { get; set; }

        public string Unit_Description_10 { get; set; }

        public string Category_11 { get; set; }

        public string Unit_Description_11 { get; set; }

        public string Category_12 { get; set; }

        public string Unit_Description_12 { get; set; }

        public string Operator_Stamp { get; set; }

        /// <summary>
        /// Date_Stamp is a DateTime? while Time_Stamp is a string, so the caller has to combine the
        /// two stamp parts.
        /// </summary>
        public DateTime? Date_Stamp { get; set; }

        public string Time_Stamp { get; set; }
    }
}
