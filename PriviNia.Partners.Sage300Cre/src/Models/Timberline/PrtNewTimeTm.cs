/*
 * Holds one payroll time entry: employee and period, job, equipment, union, WC and tax-location
 * coding, pay details, update flags and batch origin. Unlike the other Timberline models here, it
 * does not inherit Sage300CreBase, so it carries none of that base class's members.
 */
using System;

namespace PriviNia.Partners.Sage300Cre.Models.Timberline
{
    public class PrtNewTimeTm
    {
        public string Employee { get; set; }

        /// <summary>
        /// Period_End_Date is a non-nullable DateTime, so an unset value is DateTime.MinValue
        /// rather than null, unlike Date and Accounting_Date.
        /// </summary>
        public DateTime Period_End_Date { get; set; }

        public string Check_Sequence { get; set; }

        public int Run_Number { get; set; }

        public int Sequence { get; set; }

        public string Job { get; set; }

        public string Extra { get; set; }

        public string JC_Cost_Code { get; set; }

        public string JC_Category { get; set; }

        public string Equipment { get; set; }

        public string EQ_Cost_Code { get; set; }

        public string Union_ID { get; set; }

        public string Union_Local { get; set; }

        public string Union_Class { get; set; }

        public string WC_Code { get; set; }

        public string WC_State { get; set; }

        public string Department { get; set; }

        public string Not_Used { get; set; }

        public string Misc_1 { get; set; }

        public string Misc_2 { get; set; }

        public string Expense_Account { get; set; }

        public string Not_Used_26 { get; set; }

        public string State { get; set; }

        public string Local { get; set; }

        public DateTime? Date { get; set; }

        public string Pay_ID { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Start, End, Units, Rate, Amount, Employer_Taxes, Fringes and Cash_Fringes are int?, so
        /// they hold whole numbers only, and null means no value.
        /// </summary>
        public int? Start { get; set; }

        public int? End { get; set; }

        public string Shift { get; set; }

        public int? Units { get; set; }

        public int? Rate { get; set; }

        public int? Amount { get; set; }

        public int? Employer_Taxes { get; set; }

        public int? Fringes { get; set; }

        public int? Cash_Fringes { get; set; }

        public string Pay_Type { get; set; }

        public int Certified { get; set; }

        public string Certified_Class { get; set; }

        public DateTime? Accounting_Date { get; set; }

        /// <summary>
        /// The four update flags are non-nullable ints and read as 0 when not set.
        /// </summary>
        public int JC_Update_Flag { get; set; }

        public int GL_Update_Flag { get; set; }

        public int EQ_Update_Flag { get; set; }

        public int BL_Update_Flag { get; set; }

        public int? WIP_ID { get; set; }

        public string Appl_of_Origin { get; set; }

        public string Source { get; set; }

        public string Batch { get; set; }

        public int? SM_Work_Order { get; set; }

        public int? SM_Time_Tran_ID { get; set; }

        public string App_of_Origin_Batch { get; set; }

        public string Operator_Stamp { get; set; }

        public DateTime? Date_Stamp { get; set; }

        /// <summary>
        /// Time_Stamp is an int? here, while JcmMasterStandardCostCodeTm, PrmMasterEmployeeTm and
        /// the PrsSystem models use string for it.
        /// </summary>
        public int? Time_Stamp { get; set; }

        public int? Auto_Revenue_Code_Sequence { get; set; }

        /// <summary>
        /// A non-nullable int whose name has a double underscore; refer to it exactly as spelled.
        /// </summary>
        public int Replaced__Do_Not_Display { get; set; }

        public string Time_Notes { get; set; }

        public string Time_File_Links { get; set; }

    }
}
