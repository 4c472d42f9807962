using System;

namespace PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline
{

    public class PrmMasterEmployeeTm
    {
        /// <summary>
        /// Employee character(15) 
        /// </summary>
        [UniqueIdentifier]
        public string Employee { get; set; }

        /// <summary>
        /// Employee_Name character(40) 
        /// </summary>
        public string Employee_Name { get; set; }

        /// <summary>
        /// Title character(30) 
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Occupation character(1) 
        /// </summary>
        public string Occupation { get; set; }

        /// <summary>
        /// Country character(3) 
        /// </summary>
        public string Country { get; set; }

        /// <summary>
        /// Address_1 character(40) 
        /// </summary>
        public string Address_1 { get; set; }

        /// <summary>
        /// Address_2 character(50) 
        /// </summary>
        public string Address_2 { get; set; }

        /// <summary>
        /// City character(32) 
        /// </summary>
        public string City { get; set; }

        /// <summary>
        /// State character(2) 
        /// </summary>
        public string State { get; set; }

        /// <summary>
        /// Zip_Code character(10) 
        /// </summary>
        public string Zip_Code { get; set; }

        /// <summary>
        /// Foreign_State character(15) 
        /// </summary>
        public string Foreign_State { get; set; }

        /// <summary>
        /// Foreign_Postal_Code character(12) 
        /// </summary>
        public string Foreign_Postal_Code { get; set; }

        /// <summary>
        /// Email_address character(50) 
        /// </summary>
        public string Email_address { get; set; }

        /// <summary>
        /// Phone_Number character(14) 
        /// </summary>
        public string Phone_Number { get; set; }

        /// <summary>
        /// Social_Security_Number character(12) 
        /// </summary>
        public string Social_Security_Number { get; set; }

        /// <summary>
        /// Pay_Group character(10) 
        /// </summary>
        public string Pay_Group { get; set; }

        /// <summary>
        /// Mobile_Phone character(14) 
        /// </summary>
        public string Mobile_Phone { get; set; }

        /// <summary>
        /// SM_Employee smallint(-1) 
        /// </summary>
        public int SM_Employee { get; set; }

        /// <summary>
        /// Gender character(1) 
        /// </summary>
        public string Gender { get; set; }

        /// <summary>
        /// Skill_Level character(3) 
        /// </summary>
        public string Skill_Level { get; set; }

        /// <summary>
        /// Birth_Date date 
        /// </summary>
        public DateTime? Birth_Date { get; set; }

        /// <summary>
        /// Ethnic character(1) 
        /// </summary>
        public string Ethnic { get; set; }

        /// <summary>
        /// Electronic_W2_Only smallint(-1) 
        /// </summary>
        public int Electronic_W2_Only { get; set; }

        /// <summary>
        /// Resident_State character(30) 
        /// </summary>
        public string Resident_State { get; set; }

        /// <summary>
        /// Work_State character(30) 
        /// </summary>
        public string Work_State { get; set; }

        /// <summary>
        /// Resident_Local character(20) 
        /// </summary>
        public string Resident_Local { get; set; }

        /// <summary>
        /// Work_Local character(20) 
        /// </summary>
        public string Work_Local { get; set; }

        /// <summary>
        /// Use_Employee_Work_State smallint(-1) 
        /// </summary>
        public int Use_Employee_Work_State { get; set; }

        /// <summary>
        /// Workers_Comp_State character(30) 
        /// </summary>
        public string Workers_Comp_State { get; set; }

        /// <summary>
        /// WC_Code character(15) 
        /// </summary>
        public string WC_Code { get; set; }

        /// <summary>
        /// Filing_Status character(10) 
        /// </summary>
        public string Filing_Status { get; set; }

        /// <summary>
        /// EIC_Status character(10) 
        /// </summary>
        public string EIC_Status { get; set; }

        /// <summary>
        /// Personal_Exemptions character(12) 
        /// </summary>
        public string Personal_Exemptions { get; set; }

        /// <summary>
        /// Misc_Tax_Code character(10) 
        /// </summary>
        public string Misc_Tax_Code { get; set; }

        /// <summary>
        /// Pay_ID character(20) 
        /// </summary>
        public string Pay_ID { get; set; }

        /// <summary>
        /// Job character(15) 
        /// </summary>
        public string Job { get; set; }

        /// <summary>
        /// JC_Cost_Code character(15) 
        /// </summary>
        public string JC_Cost_Code { get; set; }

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
        /// Department character(20) 
        /// </summary>
        public string Department { get; set; }

        /// <summary>
        /// Certified_Class character(5) 
        /// </summary>
        public string Certified_Class { get; set; }

        /// <summary>
        /// Shift character(10) 
        /// </summary>
        public string Shift { get; set; }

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
        /// Retirement_Plan smallint(-1) 
        /// </summary>
        public int Retirement_Plan { get; set; }

        /// <summary>
        /// rd_Party_Sick_Pay_3 smallint(-1) 
        /// </summary>
        public int rd_Party_Sick_Pay_3 { get; set; }

        /// <summary>
        /// Auto_Bill_Revenue smallint(-1) 
        /// </summary>
        public int Auto_Bill_Revenue { get; set; }

        /// <summary>
        /// Exclude_From_Cert_Report smallint(-1) 
        /// </summary>
        public int Exclude_From_Cert_Report { get; set; }

        /// <summary>
        /// Hire_Date date 
        /// </summary>
        public DateTime? Hire_Date { get; set; }

        /// <summary>
        /// HIRE_Act_Qualified smallint(-1) 
        /// </summary>
        public int HIRE_Act_Qualified { get; set; }

        /// <summary>
        /// Rehire_Date date 
        /// </summary>
        public DateTime? Rehire_Date { get; set; }

        /// <summary>
        /// Termination_Date date 
        /// </summary>
        public DateTime? Termination_Date { get; set; }

        /// <summary>
        /// Termination_Reason character(40) 
        /// </summary>
        public string Termination_Reason { get; set; }

        /// <summary>
        /// Custom_Sort character(12) 
        /// </summary>
        public string Custom_Sort { get; set; }

        /// <summary>
        /// Max_Check_Amount double 
        /// </summary>
        public double? Max_Check_Amount { get; set; }

        /// <summary>
        /// Last_Check_Number integer 
        /// </summary>
        public int? Last_Check_Number { get; set; }

        /// <summary>
        /// Last_Check_Date date 
        /// </summary>
        public DateTime? Last_Check_Date { get; set; }

        /// <summary>
        /// Last_Check_Amount double 
        /// </summary>
        public double? Last_Check_Amount { get; set; }

        /// <summary>
        /// Check_List_1 smallint(-1) 
        /// </summary>
        public int Check_List_1 { get; set; }

        /// <summary>
        /// Check_List_2 smallint(-1) 
        /// </summary>
        public int Check_List_2 { get; set; }

        /// <summary>
        /// Check_List_3 smallint(-1) 
        /// </summary>
        public int Check_List_3 { get; set; }

        /// <summary>
        /// Check_List_4 smallint(-1) 
        /// </summary>
        public int Check_List_4 { get; set; }

        /// <summary>
        /// Check_List_5 smallint(-1) 
        /// </summary>
        public int Check_List_5 { get; set; }

        /// <summary>
        /// Check_List_6 smallint(-1) 
        /// </summary>
        public int Check_List_6 { get; set; }

        /// <summary>
        /// Check_List_7 smallint(-1) 
        /// </summary>
        public int Check_List_7 { get; set; }

        /// <summary>
        /// Check_List_8 smallint(-1) 
        /// </summary>
        public int Check_List_8 { get; set; }

        /// <summary>
        /// Check_List_9 smallint(-1) 
        /// </summary>
        public int Check_List_9 { get; set; }

        /// <summary>
        /// Check_List_10 smallint(-1) 
        /// </summary>
        public int Check_List_10 { get; set; }

        /// <summary>
        /// Standard_Occ_Code character(100) 
        /// </summary>
        public string Standard_Occ_Code { get; set; }

        /// <summary>
        /// Prior_Year_Regular_Pay double 
        /// </summary>
        public double? Prior_Year_Regular_Pay { get; set; }

        /// <summary>
        /// YTD_Regular_Pay double 
        /// </summary>
        public double? YTD_Regular_Pay { get; set; }

        /// <summary>
        /// Prior_Year_Overtime_Pay double 
        /// </summary>
        public double? Prior_Year_Overtime_Pay { get; set; }

        /// <summary>
        /// YTD_Overtime_Pay double 
        /// </summary>
        public double? YTD_Overtime_Pay { get; set; }

        /// <summary>
        /// Prior_Year_Other_Pay double 
        /// </summary>
        public double? Prior_Year_Other_Pay { get; set; }

        /// <summary>
        /// YTD_Other_Pay double 
        /// </summary>
        public double? YTD_Other_Pay { get; set; }

        /// <summary>
        /// Prior_Year_Gross_Pay double 
        /// </summary>
        public double? Prior_Year_Gross_Pay { get; set; }

        /// <summary>
        /// YTD_Gross_Pay double 
        /// </summary>
        public double? YTD_Gross_Pay { get; set; }

        /// <summary>
        /// Prior_Year_Employee_Taxes double 
        /// </summary>
        public double? Prior_Year_Employee_Taxes { get; set; }

        /// <summary>
        /// YTD_Employee_Taxes double 
        /// </summary>
        public double? YTD_Employee_Taxes { get; set; }

        /// <summary>
        /// Prior_Yr_Misc_Deductions double 
        /// </summary>
        public double? Prior_Yr_Misc_Deductions { get; set; }

        /// <summary>
        /// YTD_Misc_Deductions double 
        /// </summary>
        public double? YTD_Misc_Deductions { get; set; }

        /// <summary>
        /// Prior_Yr_Direct_Deposits double 
        /// </summary>
        public double? Prior_Yr_Direct_Deposits { get; set; }

        /// <summary>
        /// YTD_Direct_Deposits double 
        /// </summary>
        public double? YTD_Direct_Deposits { get; set; }

        /// <summary>
        /// Prior_Year_Net_Pay double 
        /// </summary>
        public double? Prior_Year_Net_Pay { get; set; }

        /// <summary>
        /// YTD_Net_Pay double 
        /// </summary>
        public double? YTD_Net_Pay { get; set; }

        /// <summary>
        /// Prior_Year_Regular_Hours double 
        /// </summary>
        public double? Prior_Year_Regular_Hours { get; set; }

        /// <summary>
        /// YTD_Regular_Hours double 
        /// </summary>
        public double? YTD_Regular_Hours { get; set; }

        /// <summary>
        /// Prior_Year_Overtime_Hours double 
        /// </summary>
        public double? Prior_Year_Overtime_Hours { get; set; }

        /// <summary>
        /// YTD_Overtime_Hours double 
        /// </summary>
        public double? YTD_Overtime_Hours { get; set; }

        /// <summary>
        /// Prior_Year_Employer_Taxes double 
        /// </summary>
        public double? Prior_Year_Employer_Taxes { get; set; }

        /// <summary>
        /// YTD_Employer_Taxes double 
        /// </summary>
        public double? YTD_Employer_Taxes { get; set; }

        /// <summary>
        /// Prior_Year_Fringes double 
        /// </summary>
        public double? Prior_Year_Fringes { get; set; }

        /// <summary>
        /// YTD_Fringes double 
        /// </summary>
        public double? YTD_Fringes { get; set; }

        /// <summary>
        /// Prior_Qtr_Regular_Pay double 
        /// </summary>
        public double? Prior_Qtr_Regular_Pay { get; set; }

        /// <summary>
        /// QTD_Regular_Pay double 
        /// </summary>
        public double? QTD_Regular_Pay { get; set; }

        /// <summary>
        /// Prior_Qtr_Overtime_Pay double 
        /// </summary>
        public double? Prior_Qtr_Overtime_Pay { get; set; }

        /// <summary>
        /// QTD_Overtime_Pay double 
        /// </summary>
        public double? QTD_Overtime_Pay { get; set; }

        /// <summary>
        /// Prior_Qtr_Other_Pay double 
        /// </summary>
        public double? Prior_Qtr_Other_Pay { get; set; }

        /// <summary>
        /// QTD_Other_Pay double 
        /// </summary>
        public double? QTD_Other_Pay { get; set; }

        /// <summary>
        /// Prior_Qtr_Gross_Pay double 
        /// </summary>
        public double? Prior_Qtr_Gross_Pay { get; set; }

        /// <summary>
        /// QTD_Gross_Pay double 
        /// </summary>
        public double? QTD_Gross_Pay { get; set; }

        /// <summary>
        /// Prior_Qtr_Employee_Taxes double 
        /// </summary>
        public double? Prior_Qtr_Employee_Taxes { get; set; }

        /// <summary>
        /// QTD_Employee_Taxes double 
        /// </summary>
        public double? QTD_Employee_Taxes { get; set; }

        /// <summary>
        /// Prior_Qtr_Misc_Deductions double 
        /// </summary>
        public double? Prior_Qtr_Misc_Deductions { get; set; }

        /// <summary>
        /// QTD_Misc_Deductions double 
        /// </summary>
        public double? QTD_Misc_Deductions { get; set; }

        /// <summary>
        /// Prior_Qtr_Direct_Deposits double 
        /// </summary>
        public double? Prior_Qtr_Direct_Deposits { get; set; }

        /// <summary>
        /// QTD_Direct_Deposits double 
        /// </summary>
        public double? QTD_Direct_Deposits { get; set; }

        /// <summary>
        /// Prior_Qtr_Net_Pay double 
        /// </summary>
        public double? Prior_Qtr_Net_Pay { get; set; }

        /// <summary>
        /// QTD_Net_Pay double 
        /// </summary>
        public double? QTD_Net_Pay { get; set; }

        /// <summary>
        /// Prior_Qtr_Regular_Hours double 
        /// </summary>
        public double? Prior_Qtr_Regular_Hours { get; set; }

        /// <summary>
        /// QTD_Regular_Hours double 
        /// </summary>
        public double? QTD_Regular_Hours { get; set; }

        /// <summary>
        /// Prior_Qtr_Overtime_Hours double 
        /// </summary>
        public double? Prior_Qtr_Overtime_Hours { get; set; }

        /// <summary>
        /// QTD_Overtime_Hours double 
        /// </summary>
        public double? QTD_Overtime_Hours { get; set; }

        /// <summary>
        /// Prior_Qtr_Employer_Taxes double 
        /// </summary>
        public double? Prior_Qtr_Employer_Taxes { get; set; }

        /// <summary>
        /// QTD_Employer_Taxes double 
        /// </summary>
        public double? QTD_Employer_Taxes { get; set; }

        /// <summary>
        /// Prior_Qtr_Fringes double 
        /// </summary>
        public double? Prior_Qtr_Fringes { get; set; }

        /// <summary>
        /// QTD_Fringes double 
        /// </summary>
        public double? QTD_Fringes { get; set; }

        /// <summary>
        /// Prior_Month_Regular_Pay double 
        /// </summary>
        public double? Prior_Month_Regular_Pay { get; set; }

        /// <summary>
        /// VELTEVEX_Regular_Pay double 
        /// </summary>
        public double? VELTEVEX_Regular_Pay { get; set; }

        /// <summary>
        /// Prior_Month_Overtime_Pay double 
        /// </summary>
        public double? Prior_Month_Overtime_Pay { get; set; }

        /// <summary>
        /// VELTEVEX_Overtime_Pay double 
        /// </summary>
        public double? VELTEVEX_Overtime_Pay { get; set; }

        /// <summary>
        /// Prior_Month_Other_Pay double 
        /// </summary>
        public double? Prior_Month_Other_Pay { get; set; }

        /// <summary>
        /// VELTEVEX_Other_Pay double 
        /// </summary>
        public double? VELTEVEX_Other_Pay { get; set; }

        /// <summary>
        /// Prior_Month_Gross_Pay double 
        /// </summary>
        public double? Prior_Month_Gross_Pay { get; set; }

        /// <summary>
        /// VELTEVEX_Gross_Pay double 
        /// </summary>
        public double? VELTEVEX_Gross_Pay { get; set; }

        /// <summary>
        /// Prior_Mth_Employee_Taxes double 
        /// </summary>
        public double? Prior_Mth_Employee_Taxes { get; set; }

        /// <summary>
        /// VELTEVEX_Employee_Taxes double 
        /// </summary>
        public double? VELTEVEX_Employee_Taxes { get; set; }

        /// <summary>
        /// Prior_Mth_Misc_Deductions double 
        /// </summary>
        public double? Prior_Mth_Misc_Deductions { get; set; }

        /// <summary>
        /// VELTEVEX_Misc_Deductions double 
        /// </summary>
        public double? VELTEVEX_Misc_Deductions { get; set; }

        /// <summary>
        /// Prior_Mth_Direct_Deposits double 
        /// </summary>
        public double? Prior_Mth_Direct_Deposits { get; set; }

        /// <summary>
        /// VELTEVEX_Direct_Deposits double 
        /// </summary>
        public double? VELTEVEX_Direct_Deposits { get; set; }

        /// <summary>
        /// Prior_Month_Net_Pay double 
        /// </summary>
        public double? Prior_Month_Net_Pay { get; set; }

        /// <summary>
        /// VELTEVEX_Net_Pay double 
        /// </summary>
        public double? VELTEVEX_Net_Pay { get; set; }

        /// <summary>
        /// Prior_Month_Regular_Hours double 
        /// </summary>
        public double? Prior_Month_Regular_Hours { get; set; }

        /// <summary>
        /// VELTEVEX_Regular_Hours double 
        /// </summary>
        public double? VELTEVEX_Regular_Hours { get; set; }

        /// <summary>
        /// Prior_Mth_Overtime_Hours double 
        /// </summary>
        public double? Prior_Mth_Overtime_Hours { get; set; }

        /// <summary>
        /// VELTEVEX_Overtime_Hours double 
        /// </summary>
        public double? VELTEVEX_Overtime_Hours { get; set; }

        /// <summary>
        /// Prior_Mth_Employer_Taxes double 
        /// </summary>
        public double? Prior_Mth_Employer_Taxes { get; set; }

        /// <summary>
        /// VELTEVEX_Employer_Taxes double 
        /// </summary>
        public double? VELTEVEX_Employer_Taxes { get; set; }

        /// <summary>
        /// Prior_Month_Fringes double 
        /// </summary>
        public double? Prior_Month_Fringes { get; set; }

        /// <summary>
        /// VELTEVEX_Fringes double 
        /// </summary>
        public double? VELTEVEX_Fringes { get; set; }

        /// <summary>
        /// ACA_Exempt character(25) 
        /// </summary>
        public string ACA_Exempt { get; set; }

        /// <summary>
        /// ACA_Coverage_Code character(25) 
        /// </summary>
        public string ACA_Coverage_Code { get; set; }

        /// <summary>
        /// ACA_Premium_Share double 
        /// </summary>
        public double? ACA_Premium_Share { get; set; }

        /// <summary>
        /// ACA_Safe_Harbor_Code character(25) 
        /// </summary>
        public string ACA_Safe_Harbor_Code { get; set; }

        /// <summary>
        /// ACA_Policy_Origin_Code character(25) 
        /// </summary>
        public string ACA_Policy_Origin_Code { get; set; }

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
        /// NotePad_id character(40) 
        /// </summary>
        public string Employee_Notes { get; set; }

        /// <summary>
        /// File_links character(50) 
        /// </summary>
        public string Employee_File_Links { get; set; }

    }
}
