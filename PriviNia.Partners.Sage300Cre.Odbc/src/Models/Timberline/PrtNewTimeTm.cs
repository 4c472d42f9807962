using System;

namespace PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline
{


    public class PrtNewTimeTm
    {
        /// <summary>
        /// Employee character(15) 
        /// </summary>
        public string Employee { get; set; }

        /// <summary>
        /// Period_End_Date date 
        /// </summary>
        public DateTime Period_End_Date { get; set; }

        /// <summary>
        /// Check_Sequence character(5) 
        /// </summary>
        public string Check_Sequence { get; set; }

        /// <summary>
        /// Run_Number smallint(-1) 
        /// </summary>
        public int Run_Number { get; set; }

        /// <summary>
        /// Sequence smallint(-1) 
        /// </summary>
        public int Sequence { get; set; }

        /// <summary>
        /// Job character(15) 
        /// </summary>
        public string Job { get; set; }

        /// <summary>
        /// Extra character(15) 
        /// </summary>
        public string Extra { get; set; }

        /// <summary>
        /// JC_Cost_Code character(15) 
        /// </summary>
        public string JC_Cost_Code { get; set; }

        /// <summary>
        /// JC_Category character(5) 
        /// </summary>
        public string JC_Category { get; set; }

        /// <summary>
        /// Equipment character(10) 
        /// </summary>
        public string Equipment { get; set; }

        /// <summary>
        /// EQ_Cost_Code character(15) 
        /// </summary>
        public string EQ_Cost_Code { get; set; }

        /// <summary>
        /// Union_ID character(15) 
        /// </summary>
        public string Union_ID { get; set; }

        /// <summary>
        /// Union_Local character(10) 
        /// </summary>
        public string Union_Local { get; set; }

        /// <summary>
        /// Union_Class character(1) 
        /// </summary>
        public string Union_Class { get; set; }

        /// <summary>
        /// WC_Code character(15) 
        /// </summary>
        public string WC_Code { get; set; }

        /// <summary>
        /// WC_State character(30) 
        /// </summary>
        public string WC_State { get; set; }

        /// <summary>
        /// Department character(20) 
        /// </summary>
        public string Department { get; set; }

        /// <summary>
        /// Not_Used character(20) 
        /// </summary>
        public string Not_Used { get; set; }

        /// <summary>
        /// Misc_1 character(8) 
        /// </summary>
        public string Misc_1 { get; set; }

        /// <summary>
        /// Misc_2 character(8) 
        /// </summary>
        public string Misc_2 { get; set; }

        /// <summary>
        /// Expense_Account character(30) 
        /// </summary>
        public string Expense_Account { get; set; }

        /// <summary>
        /// Not_Used_26 character(30) 
        /// </summary>
        public string Not_Used_26 { get; set; }

        /// <summary>
        /// State character(30) 
        /// </summary>
        public string State { get; set; }

        /// <summary>
        /// Local character(20) 
        /// </summary>
        public string Local { get; set; }

        /// <summary>
        /// Date date 
        /// </summary>
        public DateTime? Date { get; set; }

        /// <summary>
        /// Pay_ID character(20) 
        /// </summary>
        public string Pay_ID { get; set; }

        /// <summary>
        /// Description character(30) 
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Start integer 
        /// </summary>
        public int? Start { get; set; }

        /// <summary>
        /// End integer 
        /// </summary>
        public int? End { get; set; }

        /// <summary>
        /// Shift character(10) 
        /// </summary>
        public string Shift { get; set; }

        /// <summary>
        /// Units integer 
        /// </summary>
        public int? Units { get; set; }

        /// <summary>
        /// Rate integer 
        /// </summary>
        public int? Rate { get; set; }

        /// <summary>
        /// Amount integer 
        /// </summary>
        public int? Amount { get; set; }

        /// <summary>
        /// Employer_Taxes integer 
        /// </summary>
        public int? Employer_Taxes { get; set; }

        /// <summary>
        /// Fringes integer 
        /// </summary>
        public int? Fringes { get; set; }

        /// <summary>
        /// Cash_Fringes integer 
        /// </summary>
        public int? Cash_Fringes { get; set; }

        /// <summary>
        /// Pay_Type character(1) 
        /// </summary>
        public string Pay_Type { get; set; }

        /// <summary>
        /// Certified smallint(-1) 
        /// </summary>
        public int Certified { get; set; }

        /// <summary>
        /// Certified_Class character(5) 
        /// </summary>
        public string Certified_Class { get; set; }

        /// <summary>
        /// Accounting_Date date 
        /// </summary>
        public DateTime? Accounting_Date { get; set; }

        /// <summary>
        /// JC_Update_Flag smallint(-1) 
        /// </summary>
        public int JC_Update_Flag { get; set; }

        /// <summary>
        /// GL_Update_Flag smallint(-1) 
        /// </summary>
        public int GL_Update_Flag { get; set; }

        /// <summary>
        /// EQ_Update_Flag smallint(-1) 
        /// </summary>
        public int EQ_Update_Flag { get; set; }

        /// <summary>
        /// BL_Update_Flag smallint(-1) 
        /// </summary>
        public int BL_Update_Flag { get; set; }

        /// <summary>
        /// WIP_ID integer 
        /// </summary>
        public int? WIP_ID { get; set; }

        /// <summary>
        /// Appl_of_Origin character(2) 
        /// </summary>
        public string Appl_of_Origin { get; set; }

        /// <summary>
        /// Source character(30) 
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// Batch character(15) 
        /// </summary>
        public string Batch { get; set; }

        /// <summary>
        /// SM_Work_Order integer 
        /// </summary>
        public int? SM_Work_Order { get; set; }

        /// <summary>
        /// SM_Time_Tran_ID integer 
        /// </summary>
        public int? SM_Time_Tran_ID { get; set; }

        /// <summary>
        /// App_of_Origin_Batch character(40) 
        /// </summary>
        public string App_of_Origin_Batch { get; set; }

        /// <summary>
        /// OperatorID character(20) 
        /// </summary>
        public string Operator_Stamp { get; set; }

        /// <summary>
        /// LastModified date 
        /// </summary>
        public DateTime? Date_Stamp { get; set; }

        /// <summary>
        /// LastModified time 
        /// </summary>
        public TimeSpan? Time_Stamp { get; set; }

        /// <summary>
        /// Auto_Revenue_Code_Sequence integer 
        /// </summary>
        public int? Auto_Revenue_Code_Sequence { get; set; }

        /// <summary>
        /// Replaced__Do_Not_Display smallint(-1) 
        /// </summary>
        public int Replaced__Do_Not_Display { get; set; }

        /// <summary>
        /// NotePad_id character(40) 
        /// </summary>
        public string Time_Notes { get; set; }

        /// <summary>
        /// File_links character(50) 
        /// </summary>
        public string Time_File_Links { get; set; }

    }
}
