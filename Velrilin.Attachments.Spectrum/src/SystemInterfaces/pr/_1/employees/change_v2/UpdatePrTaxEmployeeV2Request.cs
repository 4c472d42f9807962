#nullable enable
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employees.change_v2;

/// <summary>
/// Request body for the payroll tax import. Every field except the two codes defaults to an empty
/// string, so fields missing from the input are serialized as "" rather than null.
/// </summary>
public class UpdatePrTaxEmployeeV2Request
{
    /// <summary>
    /// Unique Company identification string of up to 20 characters
    /// </summary>
    public string? Company_Code { get; set; }
    /// <summary>
    /// Unique identifier of up to 10 characters for each employee which 
    /// can consist of any combination of letters, numbers or blanks.
    /// </summary>
    public string? Employee_Code { get; set; }
    /// <summary>
    /// Universal Identifier of up to 40 characters. Set as Unique. Add only.
    /// </summary>
    public string GUID { get; set; } = string.Empty;
    /// <summary>
    /// Takes the values blank, V, F, or A
    /// </summary>
    public string Auto_Deposit_Allocation { get; set; } = string.Empty;
    /// <summary>
    /// If this value is provided, Account Number and ABA must also be indicated or import will fail.
    /// </summary>
    public string Bank_Account_Number { get; set; } = string.Empty;
    /// <summary>
    /// S or C
    /// </summary>
    public string Bank_Account_Type { get; set; } = string.Empty;
    /// <summary>
    /// 9 digit Bank routing number of the employees account.
    /// </summary>
    public string ABA_Number { get; set; } = string.Empty;
    /// <summary>
    /// Y or N. If field is not populated then Bank_Account_Number assigned is used for Paycheck deposit.
    /// Up to 6 accounts can be setup for any employee.
    /// </summary>        
    public string Auto_Deposit_Flag { get; set; } = string.Empty;
    /// <summary>
    /// If filled with a 99.9 Auto_Deposit_Allocation logic will be disregarded.
    /// </summary>
    public string Auto_Deposit_Rate1 { get; set; } = string.Empty;
    /// <summary>
    /// The _2 to _5 groups repeat the first bank account's fields for further deposit accounts.
    /// Rate names end in a plain digit (Auto_Deposit_Rate2) while the other fields use an
    /// underscore (_2), and these property names are serialized as they stand.
    /// </summary>
    public string Bank_Account_Number_2 { get; set; } = string.Empty;
    public string Bank_Account_Type_2 { get; set; } = string.Empty;
    public string ABA_Number_2 { get; set; } = string.Empty;
    public string Auto_Deposit_Flag_2 { get; set; } = string.Empty;
    public string Auto_Deposit_Rate2 { get; set; } = string.Empty;
    public string Bank_Account_Number_3 { get; set; } = string.Empty;
    public string Bank_Account_Type_3 { get; set; } = string.Empty;
    public string ABA_Number_3 { get; set; } = string.Empty;
    public string Auto_Deposit_Flag_3 { get; set; } = string.Empty;
    public string Auto_Deposit_Rate3 { get; set; } = string.Empty;
    public string Bank_Account_Number_4 { get; set; } = string.Empty;
    public string Bank_Account_Type_4 { get; set; } = string.Empty;
    public string ABA_Number_4 { get; set; } = string.Empty;
    public string Auto_Deposit_Flag_4 { get; set; } = string.Empty;
    public string Auto_Deposit_Rate4 { get; set; } = string.Empty;
    public string Bank_Account_Number_5 { get; set; } = string.Empty;
    public string Bank_Account_Type_5 { get; set; } = string.Empty;
    public string ABA_Number_5 { get; set; } = string.Empty;
    public string Auto_Deposit_Flag_5 { get; set; } = string.Empty;
    public string Auto_Deposit_Rate5 { get; set; } = string.Empty;
    /// <summary>
    /// Takes the values blank, P, or C
    /// </summary>
    public string Part_time_Casual_Flag { get; set; } = string.Empty;
    /// <summary>
    /// Maintains five specified codes for special tax calculations. Values 0-6 are assigned as per
    /// following 1=HIGHWAY, 2=OVERTIME, 3=PERF-BON, 4=PHYSTM-BON, 5=QUAL-BON, 6=SHIFT. If this is
    /// populated. We will bypass the payroll-taxDistribution calc.
    /// </summary>
    public string Billing_Code { get; set; } = string.Empty;
    /// <summary>
    /// 99.99. % of hours covered.
    /// </summary>
    public string Special_Pay_Rate { get; set; } = string.Empty;
    /// <summary>
    /// 99999.99. covered by special pay.
    /// </summary>
    public string Special_Pay_Amount { get; set; } = string.Empty;
    /// <summary>
    /// 999.9999. Misc Allowance.
    /// </summary>
    public string Misc_Allowance_Rate { get; set; } = string.Empty;
    /// <summary>
    /// 999.9999. Prevailing Wage preset for checkdetail preset or refresh
    /// </summary>
    public string Prevail_Wage_Fringe_Rate { get; set; } = string.Empty;
    /// <summary>
    /// Composite field used to record both the State and Tax Code (UI Account). Conforms to the company
    /// profile setting of the current file.Import data supplied;State might be set to *DFLT that will cause
    /// the state listed on theUI Account in the employee profile to be used.If the data supplied conforms to
    /// the company profile setting, it will be recorded without changes. The following checks are made:
    /// 1.If Blank and Social State is populated, then check for Social state tax assignment.If not then
    /// State of *DFLT will be set.
    /// 2.If State is populated, then check for existence of the UI State for the given employee.
    /// 3.If the UI state given does not exist for the employee, then add the State if 
    /// 4.Setup.IncludeAllUIState is T.
    /// 5.If Setup.IncludePermWkState is T then Setup.IncludePermWkTax parameter is checked.
    /// 6.If IncludePermWkTax is T, Perm_wk_State_Tax_Code is checked to see if populated and must be
    /// populated with a valid UI State.
    /// 7.Setup.PermWkTaxCondition controls how Code is used to determine whether to In-lieu or place
    /// Perm-Wk Code found on setup.
    /// </summary>
    public string Perm_wk_State_Tax_Code { get; set; } = string.Empty;
    /// <summary>
    /// T or F Perm wk State tax
    /// </summary>
    public string Subject_to_Perm_wk_State_Tax { get; set; } = string.Empty;
    /// <summary>
    /// Y=FORCE, N=NONE, blank=AUTO.
    /// </summary>
    public string Subject_to_SDI_Perm_wk { get; set; } = string.Empty;
    /// <summary>
    /// Y=FORCE, N=NONE, blank=AUTO
    /// </summary>
    public string Subject_to_SUTA_Perm_wk { get; set; } = string.Empty;
    /// <summary>
    /// D=DEFAULT, S=SINGLE, M=MARRIED, N=NONE.
    /// </summary>
    public string Perm_wk_State_Filing_Status { get; set; } = string.Empty;
    /// <summary>
    /// 999.
    /// </summary>
    public string Perm_wk_State_Exemptions { get; set; } = string.Empty;
    /// <summary>
    /// Flat tax, Specific amount.
    /// </summary>
    public string Perm_wk_State_Tax_Override { get; set; } = string.Empty;
    /// <summary>
    /// Continued - If more characters are needed. If Perm_wk_State_Tax_Override length is 17 then this field
    /// holds the remaining 2 characters.
    /// </summary>
    public string Perm_wk_State_Tax_Override_Cont { get; set; } = string.Empty;
    /// <summary>
    /// Composite field used to record both the County and County Tax Code.Conforms to the company
    /// profile setting of the current file.
    /// Import data supplied;
    /// 1.County might be set to *DFLT that will cause code assigned as resident to be used.
    /// 2.If the data supplied conforms to the company profile setting, it will be recorded without
    /// changes.
    /// 3.Setup.ResCountyTaxCondition controls how Code is used to determine whether for Res Cnty code
    /// to compute tax.
    /// 4.Res_County_Tax_Code is checked to see if populated.
    /// 5.If not populated, it is then checked if County is coded on ResidentAddress Profile.
    /// 6.If so, data will be used to create Res Cnty as long as county is setup as a valid state on other
    /// state tax if option checked or on the state tax information if Include State tax option not
    /// checked. Also setup County tax must have a Tax Type field as a F ThenN AND the State is
    /// coded on the Company Profile as one of the Res Cnty States.
    /// 7.If So, then assigns and new record of res_cnty Code is created.
    /// </summary>
    public string Res_County_Tax_Code { get; set; } = string.Empty;
    /// <summary>
    /// T or F
    /// </summary>
    public string Subject_to_Res_County_Tax { get; set; } = string.Empty;
    /// <summary>
    /// T or F
    /// </summary>
    public string Subject_to_FICA_Res_County { get; set; } = string.Empty;
    /// <summary>
    /// T or F
    /// </summary>
    public string Subject_to_FUTA_Res_County { get; set; } = string.Empty;
    /// <summary>
    /// D=DEFAULT, S=SINGLE, M=MARRIED, N=NONE.
    /// </summary>
    public string Res_County_Filing_Status { get; set; } = string.Empty;
    /// <summary>
    /// 999.
    /// </summary>
    public string Res_County_Exemptions { get; set; } = string.Empty;
    /// <summary>
    /// Flat tax, Specific amount.
    /// </summary>
    public string Res_County_Tax_Override { get; set; } = string.Empty;
    /// <summary>
    /// Continued - If more characters are needed. If Res_County_Tax_Override length is 17 then this field
    /// holds the remaining 2 characters.
    /// </summary>
    public string Res_County_Tax_Override_Cont { get; set; } = string.Empty;
    /// <summary>
    /// Composite field used to record both the Local and Local Tax Code.Conforms to the company
    /// profile setting of the current file.
    /// Import data supplied;
    /// 1.Local might be set to *DFLT that will cause code assigned as resident to be used.
    /// 2.If the data supplied conforms to the company profile setting, it will be recorded without
    /// changes.
    /// 3.Setup.ResLocalTaxCondition controls how Code is used to determine whether for Res Cnty.
    /// 4.code to compute tax.
    /// 5.Res_Local_Tax_Code is checked to see if populated.
    /// 6.If not populated, it is then checked if Local code is coded on ResidentAddress Profile.
    /// 7.If so, data will be used to create Res Local as long as there is an uncoded Miscellaneous County
    /// setup for the given state or an employee private field is setup as a county ( assigns the e-pvt.
    /// field as RES_LOCAL_TAX ) Miscellaneous County local field must have a Tax Type field as a F and
    /// Tax Type as N and the State is coded on the Company Profile as one ofthe Res Local States.
    /// 8.If So, then assigns and new record of res_local Code is created.
    /// </summary>
    public string Res_Local_Tax_Code { get; set; } = string.Empty;
    /// <summary>
    /// T or F
    /// </summary>
    public string Subject_to_Res_Local_Tax { get; set; } = string.Empty;
    /// <summary>
    /// T or F
    /// </summary>
    public string Subject_to_FICA_Res_Local { get; set; } = string.Empty;
    /// <summary>
    /// T or F
    /// </summary>
    public string Subject_to_FUTA_Res_Local { get; set; } = string.Empty;
    /// <summary>
    /// D=DEFAULT, S=SINGLE, M=MARRIED, N=NONE.
    /// </summary>
    public string Res_Local_Filing_Status { get; set; } = string.Empty;
    /// <summary>
    /// 999.
    /// </summary>
    public string Res_Local_Exemptions { get; set; } = string.Empty;
    /// <summary>
    /// Flat tax, Specific amount.
    /// </summary>
    public string Res_Local_Tax_Override { get; set; } = string.Empty;
    /// <summary>
    /// Continued - If more characters are needed. If Res_Local_Tax_Override length is 17 then this field
    /// holds the remaining 2 characters.
    /// </summary>
    public string Res_Local_Tax_Override_Cont { get; set; } = string.Empty;
    /// <summary>
    /// Use tax Code to determine whether In-lieu or Place SUTA tax code within FORM.Taxexists of the
    /// State reported on the Employee Wage Detail.FORM.Tax-Selection - N=None, I=In-lieu,
    /// S=Select a specific code.FORM.Tax-From/To This should be left in lowercase. This controls the
    /// state range use if selecting a specific state from employees wage detail.
    /// State - used when Select a specific state from employees wage detail is chosen.
    /// </summary>
    public string Permanent_Unemployment_State { get; set; } = string.Empty;
    /// <summary>
    /// Prints on quarterly wage report Set1 as line per employee if Apprentice_ID is populated and hours
    /// and Arp_Wage_Counld fields are populated.Also will cause ETH TYPE to be calculated as Apprentice when
    /// valid Raw Ethnic Code used in Ethnic_Rec_Report_Req field otherwise will check
    /// Ethnic_Rec_Report_Req.
    /// If Arp_Wage_Pct is 1 or greater then the greater of the calculated percentage ( Arp_Wage_Pct X
    /// ARP_MIN_WAGE ) or ( Regularamount + Overtime amount )/Hours. If Arp_Wage_Pct is less than 1 then
    /// considered to be decimal representing percentage, greater of calculated amount, or
    /// (Regularamount+Overtimeamount)/Hours.If not populated only overall summary results occur.201
    /// </summary>
    public string Apprentice_ID { get; set; } = string.Empty;
    /// <summary>
    /// 999.99.
    /// </summary>
    public string Apprentice_Wage_Percent { get; set; } = string.Empty;
    /// <summary>
    /// If F, Employee will be posted to his profile for the period, 
    /// provided CheckType 1 checks are included in the import. 
    /// Import will bypass this field if posting is requested for the company.
    /// </summary>
    public string Summary_Post_Flag { get; set; } = string.Empty;
    /// <summary>
    /// If Employee Profile Suppress Post Flag is set to T, 
    /// import will not post quarter-to-date or year-to-date amounts.
    /// </summary>
    public string Suppress_Post_Flag { get; set; } = string.Empty;
    /// <summary>
    /// 0=SINGLE OCCURRING, 1=TWO OCCURRING.
    /// </summary>
    public string Fed_Two_Jobs_Total { get; set; } = string.Empty;
    /// <summary>
    /// 999
    /// </summary>
    public string Fed_Dep_Claimed_Annually { get; set; } = string.Empty;
    /// <summary>
    /// 999999.99
    /// </summary>
    public string Fed_Other_Annual_Income { get; set; } = string.Empty;
    /// <summary>
    /// 999999.99
    /// </summary>
    public string Fed_Other_Annual_Deductions { get; set; } = string.Empty;
    /// <summary>
    /// Flat tax, Specific amount.
    /// </summary>
    public string Fed_Income_Tax_Override { get; set; } = string.Empty;
    /// <summary>
    /// Continued - If more characters are needed. 
    /// If Fed_Income_Tax_Override length is 17 then this field holds the remaining 2 characters.
    /// </summary>
    public string Fed_Income_Tax_Override_Cont { get; set; } = string.Empty;
}
