/*
 * Carries one employee's master data, tax settings, direct-deposit accounts and addresses into
 * EmployeeUpsertService, and carries back the result of each of its four service calls. The upsert
 * fills in PurposedEmployeeCode when it is blank, then sets each step's status flag and response
 * message. Because of this, one object records progress across repeated calls. Codes and flags are
 * strings, most numbers are long, and dates are nullable so an unknown date stays null.
 */
using System;
using PriviNia.Partners.SeltaZa.Sdx;

namespace PriviNia.Partners.SeltaZa.SdxPartials
{
    public class EmployeeServiceRequestObject
    {
        /// <summary>
        /// Employee code used for the new record. When it is null or whitespace and
        /// AddEmp_ReqStatus is false, EmployeeUpsertService replaces it with one more than the
        /// company's highest numeric code, e.g. highest 1041 gives "1042"; a non-blank value is
        /// kept as given. It is written before the add call, so it stays set even if the add fails,
        /// and a retry reuses the same code.
        /// </summary>
        public string PurposedEmployeeCode { get; set; }

        /// <summary>
        /// When null or whitespace, every service call and the next-code lookup use the company
        /// code given to EmployeeUpsertService; this property itself stays blank.
        /// </summary>
        public string Company_Code { get; set; }
        /// <summary>
        /// The code chosen by UpsertEmployee is stored in PurposedEmployeeCode, not here.
        /// </summary>
        public string Employee_Code { get; set; }
        public string Alpha_Sort { get; set; }
        public string First_Name { get; set; }
        public string Middle_Name { get; set; }
        public string Last_Name { get; set; }
        public string Employee_Suffix { get; set; }
        public string Worker_Comp_Code { get; set; }
        public string Department_Code { get; set; }
        public string Employment_Status { get; set; }
        /// <summary>
        /// A missing date stays null rather than DateTime.MinValue; the same holds for every
        /// DateTime? field below.
        /// </summary>
        public DateTime? Termination_Date_List3 { get; set; }
        public string Pay_Type { get; set; }
        public string Pay_Frequency_Flag { get; set; }
        /// <summary>
        /// This and the other long fields hold whole numbers only. They default to 0, so an unset
        /// value and a real 0 look the same.
        /// </summary>
        public long Hourly_Rate { get; set; }
        public long Salary_Amount { get; set; }
        public long Standard_Work_Hours { get; set; }
        public string Emp_Foreign { get; set; }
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
        /// Up to five deposit accounts follow, each made of an account number, account type, ABA
        /// number, flag and rate. The first group has no suffix and the later ones end in _2 to _5,
        /// while the rates are named Auto_Deposit_Rate1 to Auto_Deposit_Rate5.
        /// </summary>
        public string Auto_Deposit_Allocation { get; set; }
        public string Bank_Account_Number { get; set; }
        public string Bank_Account_Type { get; set; }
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
        public string Perm_wk_State_Tax_Code { get; set; }
        public string Subject_to_Perm_wk_State_Tax { get; set; }
        public string Subject_to_SDI_Perm_wk { get; set; }
        public string Subject_to_SUTA_Perm_wk { get; set; }
        public string Perm_wk_State_Filing_Status { get; set; }
        public long Perm_wk_State_Exemptions { get; set; }
        public long Perm_wk_State_Tax_Override { get; set; }
        public string Perm_wk_State_Tax_Override_Cont { get; set; }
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
        public string Social_Security { get; set; }
        public string Title { get; set; }
        public string Sex { get; set; }
        public string Race { get; set; }
        public long Number_Of_Dependents { get; set; }
        public string Certified_Flag { get; set; }
        public string Marital_Status { get; set; }
        public string Delete_Flag { get; set; }
        public long Months_To_Next_Review { get; set; }
        public DateTime? Birth_Date_List4 { get; set; }
        public DateTime? Last_Review_Date_List7 { get; set; }
        public DateTime? Spouse_Birth_Date_List6 { get; set; }
        public string Spouse_Name { get; set; }
        public string Driver_License { get; set; }
        public DateTime? Employee_Driver_License_Expire { get; set; }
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
        public DateTime? I9_Expire_Date { get; set; }
        public string Employee_Mobile_Phone { get; set; }
        public string Employee_Extension { get; set; }

        public bool Rehire { get; set; }

        public bool SkipPayrollUpsert { get; set; }

        /// <summary>
        /// Set true once the add call returns an empty ErrorColumn. While it is false,
        /// UpsertEmployee tries the add and skips the other three calls unless that add succeeds.
        /// Once it is true, later calls with the same object do not repeat the add.
        /// </summary>
        public bool AddEmp_ReqStatus { get; set; }

        /// <summary>
        /// Holds "Success", or the response's ErrorColumn and ErrorDescription joined by " | ".
        /// Each Response…Message field below uses the same format. It keeps its previous value when
        /// its step is skipped or throws.
        /// </summary>
        public string ResponseAddEmp_ReqMessage { get; set; }

        /// <summary>
        /// Once true, UpdateEmp_Req is skipped on later calls. While false, it is retried on every
        /// call in which the add has succeeded, regardless of the personal and tax steps.
        /// UpdateEmp_PersonalStatus and UpdateEmp_PR_TaxStatus gate their steps the same way.
        /// </summary>
        public bool UpdateEmp_ReqStatus { get; set; }

        public string ResponseUpdateEmp_ReqMessage { get; set; }

        public bool UpdateEmp_PersonalStatus { get; set; }

        public string ResponseUpdateEmp_PersonalMessage { get; set; }

        public bool UpdateEmp_PR_TaxStatus { get; set; }

        public string ResponseUpdateEmp_PR_TaxMessage { get; set; }

        public DateTime? CompletedDate { get; set; }

        public bool ProcessYN { get; set; }
        public string ProcessDescription { get; set; }
    }
}
