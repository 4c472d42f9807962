/*
 * Onboarding record for one employee, laid out as a flat row of personal, employment, tax,
 * direct-deposit, leave and address fields. Dates are nullable, so a missing date stays null,
 * while decimal, long and bool fields fall back to 0 or false when unset. The closing block pairs
 * a bool status with a text message for each of four named requests. Those fields, along with
 * PurposedEmployeeCode and ProcessYN, carry the record processor's DoNotUpdate tag. EmployeeImage
 * points back to this type through its EmployeeOnBoardSdbId key.
 */
using System;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.Models
{
    public class EmployeeOnBoard : SeltaZaBase
    {
        /// <summary>
        /// Carries the same DoNotUpdate tag as the request status block near the end of the class.
        /// </summary>
        [DoNotUpdate]
        public string PurposedEmployeeCode { get; set; }

        public string Alpha_Sort { get; set; }

        public string First_Name { get; set; }

        public string Middle_Name { get; set; }

        public string Last_Name { get; set; }

        public string Employee_Suffix { get; set; }

        public string Worker_Comp_Code { get; set; }

        public string Department_Code { get; set; }

        /// <summary>
        /// Employment_Status is free text; no allowed values are enforced here.
        /// </summary>
        public string Employment_Status { get; set; }

        /// <summary>
        /// Nullable: null means no termination date has been recorded.
        /// </summary>
        public DateTime? Termination_Date_List3 { get; set; }
        
        public string Pay_Type { get; set; }

        public string Pay_Frequency_Flag { get; set; }

        /// <summary>
        /// Non-nullable decimals, so an unset rate or salary reads as 0 rather than null, and a
        /// zero value looks the same as one never given.
        /// </summary>
        public decimal Hourly_Rate { get; set; }

        public decimal Salary_Amount { get; set; }

        /// <summary>
        /// Stored as long, so these hours hold whole numbers only; the same holds for every long
        /// count, rate and balance below.
        /// </summary>
        public long Standard_Work_Hours { get; set; }

        public string Emp_Foreign { get; set; }

        /// <summary>
        /// Federal tax block: code, three Subject_to flags, filing status, exemptions, a long
        /// override and its Cont text; each later jurisdiction block keeps this order.
        /// </summary>
        public string Fed_Tax_Code { get; set; }

        public string Subject_to_Fed_Tax { get; set; }

        public string Subject_to_FICA_Fed { get; set; }

        public string Subject_to_FUTA_Fed { get; set; }

        public string Fed_Filing_Status { get; set; }

        public long Fed_Exemptions { get; set; }

        public long Fed_Tax_Override { get; set; }

        public string Fed_Tax_Override_Cont { get; set; }

        public string State_Tax_Code { get; set; }

        public string Subject_to_State_Tax { get; set; }

        public string Subject_to_SDI_State { get; set; }

        public string Subject_to_SUTA_State { get; set; }

        public string State_Filing_Status { get; set; }

        public long State_Exemptions { get; set; }

        public long State_Tax_Override { get; set; }

        public string State_Tax_Override_Cont { get; set; }

        public string Cost_Center { get; set; }

        public string Employee_Termination_Reason { get; set; }

        public long Employee_Rehire_Rating { get; set; }

        public string Occupation { get; set; }

        public string Trade { get; set; }

        public string Perm_Work_Comp { get; set; }

        public string Pref_Status { get; set; }

        public string Employee_Telephone_Memo { get; set; }

        public string Employee_Driver_License_State { get; set; }

        public string Employee_Driver_License_Class { get; set; }

        public string Employee_Citizenship { get; set; }

        public string Employee_Security_Stat { get; set; }

        public string Employee_Veteran_Stat { get; set; }

        public string Employee_New_Vet { get; set; }

        public string Employee_Disabled { get; set; }

        public string Employee_Disabled_Note { get; set; }

        public string Employee_Place_Birth { get; set; }

        public DateTime? Effective_Date { get; set; }

        public string Comments { get; set; }

        public string Last_Job_Company { get; set; }

        public string Last_Job_Number { get; set; }

        public string Last_Equipment_Company { get; set; }

        public string Last_Equipment_Code { get; set; }

        public DateTime? Hire_Date_List1 { get; set; }

        public DateTime? Rehire_Date_List2 { get; set; }

        /// <summary>
        /// Direct-deposit setup: an allocation string, then five slots of account number, account
        /// type, ABA number, flag and long rate; slot 1 has no suffix and slots 2 to 5 end in _2 to
        /// _5, except the rates, which end in 1 to 5.
        /// </summary>
        public string Auto_Deposit_Allocation { get; set; }

        public string Bank_Account_Number { get; set; }

        public string Bank_Account_Type { get; set; }

        /// <summary>
        /// ABA and bank account numbers are strings, so leading zeros survive.
        /// </summary>
        public string ABA_Number { get; set; }

        public string Auto_Deposit_Flag { get; set; }

        public long Auto_Deposit_Rate1 { get; set; }

        public string Bank_Account_Number_2 { get; set; }

        public string Bank_Account_Type_2 { get; set; }

        public string ABA_Number_2 { get; set; }

        public string Auto_Deposit_Flag_2 { get; set; }

        public long Auto_Deposit_Rate2 { get; set; }

        public string Bank_Account_Number_3 { get; set; }

        public string Bank_Account_Type_3 { get; set; }

        public string ABA_Number_3 { get; set; }

        public string Auto_Deposit_Flag_3 { get; set; }

        public long Auto_Deposit_Rate3 { get; set; }

        public string Bank_Account_Number_4 { get; set; }

        public string Bank_Account_Type_4 { get; set; }

        public string ABA_Number_4 { get; set; }

        public string Auto_Deposit_Flag_4 { get; set; }

        public long Auto_Deposit_Rate4 { get; set; }

        public string Bank_Account_Number_5 { get; set; }

        public string Bank_Account_Type_5 { get; set; }

        public string ABA_Number_5 { get; set; }

        public string Auto_Deposit_Flag_5 { get; set; }

        public long Auto_Deposit_Rate5 { get; set; }

        public string Part_time_Casual_Flag { get; set; }

        public string Billing_Code { get; set; }

        public long Special_Pay_Rate { get; set; }

        public long Special_Pay_Amount { get; set; }

        public long Misc_Allowance_Rate { get; set; }

        public long Prevail_Wage_Fringe_Rate { get; set; }

        /// <summary>
        /// Perm_wk state block, in the same shape as the state block above, for a second state tax
        /// code.
        /// </summary>
        public string Perm_wk_State_Tax_Code { get; set; }

        public string Subject_to_Perm_wk_State_Tax { get; set; }

        public string Subject_to_SDI_Perm_wk { get; set; }

        public string Subject_to_SUTA_Perm_wk { get; set; }

        public string Perm_wk_State_Filing_Status { get; set; }

        public long Perm_wk_State_Exemptions { get; set; }

        public long Perm_wk_State_Tax_Override { get; set; }

        public string Perm_wk_State_Tax_Override_Cont { get; set; }

        /// <summary>
        /// Resident county and resident local blocks; each uses FICA and FUTA flags like the
        /// federal block instead of the SDI and SUTA flags of the state blocks.
        /// </summary>
        public string Res_County_Tax_Code { get; set; }

        public string Subject_to_Res_County_Tax { get; set; }

        public string Subject_to_FICA_Res_County { get; set; }

        public string Subject_to_FUTA_Res_County { get; set; }

        public string Res_County_Filing_Status { get; set; }

        public long Res_County_Exemptions { get; set; }

        public long Res_County_Tax_Override { get; set; }

        public string Res_County_Tax_Override_Cont { get; set; }

        public string Res_Local_Tax_Code { get; set; }

        public string Subject_to_Res_Local_Tax { get; set; }

        public string Subject_to_FICA_Res_Local { get; set; }

        public string Subject_to_FUTA_Res_Local { get; set; }

        public string Res_Local_Filing_Status { get; set; }

        public long Res_Local_Exemptions { get; set; }

        public long Res_Local_Tax_Override { get; set; }

        public string Res_Local_Tax_Override_Cont { get; set; }

        public string Permanent_Unemployment_State { get; set; }

        public string Apprentice_ID { get; set; }

        public long Apprentice_Wage_Percent { get; set; }

        public string Summary_Post_Flag { get; set; }

        public string Suppress_Post_Flag { get; set; }

        /// <summary>
        /// Two addresses: the street block and the Domicile block are separate fields, so setting
        /// one never fills the other; zip codes are strings and keep leading zeros.
        /// </summary>
        public string Street_Address { get; set; }

        public string Street_Address2 { get; set; }

        public string City_Address { get; set; }

        public string State { get; set; }

        public string Zip_Code { get; set; }

        public string Domicile_Address { get; set; }

        public string Domicile_Address2 { get; set; }

        public string Domicile_City { get; set; }

        public string Domicile_State { get; set; }

        public string Domicile_Zip_Code { get; set; }

        public string Phone { get; set; }

        public string Employee_Fax { get; set; }

        public string Employee_Email { get; set; }

        public string Emergency_Contact { get; set; }

        public string Emergency_Phone { get; set; }

        public string Emergency_Relationship { get; set; }

        public string Supervisor_Code { get; set; }

        public string Employee_Location { get; set; }

        public string Union_Code { get; set; }

        public string Wage_Class { get; set; }

        public string Employee_Work_Class { get; set; }

        public string Pay_Rate_Code { get; set; }

        public string EEO_Class_Code { get; set; }

        /// <summary>
        /// Social_Security is a plain string with no length or format check in this class.
        /// </summary>
        public string Social_Security { get; set; }

        public string Title { get; set; }

        public string Sex { get; set; }

        public string Race { get; set; }

        public long Number_Of_Dependents { get; set; }

        public string Certified_Flag { get; set; }

        public string Marital_Status { get; set; }

        public string Delete_Flag { get; set; }

        public long Months_To_Next_Review { get; set; }

        /// <summary>
        /// Nullable dates: null means the date is unknown, while Months_To_Next_Review above is a
        /// long that reads 0 when unset.
        /// </summary>
        public DateTime? Birth_Date_List4 { get; set; }

        public DateTime? Last_Review_Date_List7 { get; set; }

        public DateTime? Spouse_Birth_Date_List6 { get; set; }

        public string Spouse_Name { get; set; }

        public string Driver_License { get; set; }

        public DateTime? Employee_Driver_License_Expire { get; set; }

        /// <summary>
        /// Leave tracking: vacation, holiday and sick each have a long balance, a long YTD total
        /// and a control code string.
        /// </summary>
        public long Vacation_Hours_Balance { get; set; }

        public long Vacation_Hours_YTD { get; set; }

        public string Vacation_Control_Code { get; set; }

        public long Holiday_Hours_Balance { get; set; }

        public long Holiday_Hours_YTD { get; set; }

        public string Holiday_Control_Code { get; set; }

        public long Sick_Hours_Balance { get; set; }

        public long Sick_Hours_YTD { get; set; }

        public string Sick_Control_Code { get; set; }

        public string I9_Flag { get; set; }

        /// <summary>
        /// Nullable; null when no I9 expiry date is recorded.
        /// </summary>
        public DateTime? I9_Expire_Date { get; set; }

        public string Employee_Mobile_Phone { get; set; }

        public string Employee_Extension { get; set; }

        /// <summary>
        /// Plain bools default to false, so a new record is not a rehire and does not have
        /// SkipPayrollUpsert set unless code sets it.
        /// </summary>
        public bool Rehire { get; set; }

        public bool SkipPayrollUpsert { get; set; }

        /// <summary>
        /// Four status/message pairs, one each for AddEmp_Req, UpdateEmp_Req, UpdateEmp_Personal
        /// and UpdateEmp_PR_Tax; every field in the block carries DoNotUpdate, and each bool starts
        /// false with a null message.
        /// </summary>
        [DoNotUpdate]
        public bool AddEmp_ReqStatus { get; set; }

        [DoNotUpdate]
        public string ResponseAddEmp_ReqMessage { get; set; }

        [DoNotUpdate]
        public bool UpdateEmp_ReqStatus { get; set; }

        [DoNotUpdate]
        public string ResponseUpdateEmp_ReqMessage { get; set; }

        [DoNotUpdate]
        public bool UpdateEmp_PersonalStatus { get; set; }

        [DoNotUpdate]
        public string ResponseUpdateEmp_PersonalMessage { get; set; }

        [DoNotUpdate]
        public bool UpdateEmp_PR_TaxStatus { get; set; }

        [DoNotUpdate]
        public string ResponseUpdateEmp_PR_TaxMessage { get; set; }

        /// <summary>
        /// Null until a completion date is set.
        /// </summary>
        public DateTime? CompletedDate { get; set; }

		/// <summary>
		/// ProcessYN carries DoNotUpdate, but ProcessDescription after it does not, so the two are
		/// tagged differently.
		/// </summary>
		[DoNotUpdate]
		public bool ProcessYN { get; set; }

		public string ProcessDescription { get; set; }
	}
}
