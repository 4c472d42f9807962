/*
 * Reads employee records from a payroll database and returns them as JSON tokens, either one
 * employee at a time or every employee of a company, along with simple helpers for numeric
 * employee codes. Each employee row comes from one shared SELECT that inner-joins three master
 * tables on company and employee code. That row then gets three nested child lists: dates, rate
 * revisions and user-defined fields. Both read paths run four queries and hand the results to
 * JoinParentAndChildren from the base class. The single path matches children to parents with
 * exact JSON equality, and the bulk path matches them with MatchFn's case-insensitive string
 * comparison.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employees
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using Dapper;
    using GnetLogger;
    using Newtonsoft.Json.Linq;
    using Velrilin.Attachments.Spectrum.ConfigModels;

    /// <summary>
    /// INTENTIONALLY NON-DOCUMENTED
    /// </summary>
    public class EmployeesDataReader : SpectrumDataReaderBase, IEmployeeDataReader
    {
        /// <summary>
        /// INTENTIONALLY NON-DOCUMENTED
        /// </summary>
        private const string EMPLOYEE_SQL = @"SELECT  
                PR_EMP_1.Company_Code Company_Code,
                PR_EMP_1.Employee_Code Employee_Code,
                PR_EMP_1.Employee_Name Employee_Name,
                PR_EMP_1.Alpha_Sort Alpha_Sort,
                PR_EMP_1.Street_Address Street_Address,
                PR_EMP_1.Address Address,
                PR_EMP_1.State State,
                PR_EMP_1.Zip_Code Zip_Code,
                PR_EMP_1.Phone Phone,
                PR_EMP_1.Social_Security Social_Security,
                PR_EMP_1.Employee_Date_List1 Hire_Employee_Date_List1,
                PR_EMP_1.Employee_Date_List2 Rehire_Employee_Date_List2,
                PR_EMP_1.Employee_Date_List3 Termination_Employee_Date_List3,
                PR_EMP_1.Employee_Date_List4 Birth_Employee_Date_List4,
                PR_EMP_1.Employee_Date_List5 RateChange_Employee_Date_List5,
                PR_EMP_1.Employee_Date_List6 SpouseBirth_Employee_Date_List6,
                PR_EMP_1.Employee_Date_List7 LastReview_Employee_Date_List7,
                PR_EMP_1.Sex Sex,
                PR_EMP_1.Race Race,
                PR_EMP_1.Marital_Status Marital_Status,
                PR_EMP_1.Casual_Flag Casual_Flag,
                PR_EMP_1.Pay_Frequency_Flag Pay_Frequency_Flag,
                PR_EMP_1.Pay_Type Pay_Type,
                PR_EMP_1.Last_Pay_Type Last_Pay_Type,
                PR_EMP_1.Spouse_Name Spouse_Name,
                PR_EMP_1.Title Title,
                PR_EMP_1.Supervisor_Code Supervisor_Code,
                PR_EMP_1.Tax_Control_Flag_List1 FIT_Tax_Control_Flag_List1,
                PR_EMP_1.Tax_Control_Flag_List2 WSIT_Tax_Control_Flag_List2,
                PR_EMP_1.Tax_Control_Flag_List3 FICA_Tax_Control_Flag_List3,
                PR_EMP_1.Tax_Control_Flag_List4 WSDI_Tax_Control_Flag_List4,
                PR_EMP_1.Tax_Control_Flag_List5 LIT_Tax_Control_Flag_List5,
                PR_EMP_1.Tax_Control_Flag_List6 RSIT_Tax_Control_Flag_List6,
                PR_EMP_1.Tax_Control_Flag_List7 CNTY_Tax_Control_Flag_List7,
                PR_EMP_1.Tax_Control_Flag_List8 FUI_Tax_Control_Flag_List8,
                PR_EMP_1.Tax_Control_Flag_List9 RSDI_Tax_Control_Flag_List9,
                PR_EMP_1.Tax_Control_Flag_List10 RSUI_Tax_Control_Flag_List10,
                PR_EMP_1.Tax_Control_Flag_List11 WSU_Tax_Control_Flag_List11,
                PR_EMP_1.Filing_Status_List1 Fed_Filing_Status_List1,
                PR_EMP_1.Filing_Status_List2 ResSt_Filing_Status_List2,
                PR_EMP_1.Filing_Status_List3 Loc_Filing_Status_List3,
                PR_EMP_1.Filing_Status_List4 WkSt_Filing_Status_List4,
                PR_EMP_1.Filing_Status_List5 Cnty_Filing_Status_List5,
                PR_EMP_1.Tax_Table_Codes_List1 Fed_Tax_Table_Codes_List1,
                PR_EMP_1.Tax_Table_Codes_List2 ResSt_Tax_Table_Codes_List2,
                PR_EMP_1.Tax_Table_Codes_List3 Loc_Tax_Table_Codes_List3,
                PR_EMP_1.Tax_Table_Codes_List4 WkSt_Tax_Table_Codes_List4,
                PR_EMP_1.Tax_Table_Codes_List5 Cnty_Tax_Table_Codes_List5,
                PR_EMP_1.Number_Of_Exemptions_List1 Fed_Number_Of_Exemptions_List1,
                PR_EMP_1.Number_Of_Exemptions_List2 ResSt_Number_Of_Exemptions_List2,
                PR_EMP_1.Number_Of_Exemptions_List3 Loc_Number_Of_Exemptions_List3,
                PR_EMP_1.Number_Of_Exemptions_List4 WkSt_Number_Of_Exemptions_List4,
                PR_EMP_1.Number_Of_Exemptions_List5 Cnty_Number_Of_Exemptions_List5,
                PR_EMP_1.Tax_Add_List1 Fed_Tax_Add_List1,
                PR_EMP_1.Tax_Add_List2 ResSt_Tax_Add_List2,
                PR_EMP_1.Tax_Add_List3 Loc_Tax_Add_List3,
                PR_EMP_1.Tax_Add_List4 WkSt_Tax_Add_List4,
                PR_EMP_1.Tax_Add_List5 Cnty_Tax_Add_List5,
                PR_EMP_1.Tax_Amount_Control_List1 Fed_Tax_Amount_Control_List1,
                PR_EMP_1.Tax_Amount_Control_List2 ResSt_Tax_Amount_Control_List2,
                PR_EMP_1.Tax_Amount_Control_List3 Loc_Tax_Amount_Control_List3,
                PR_EMP_1.Tax_Amount_Control_List4 WkSt_Tax_Amount_Control_List4,
                PR_EMP_1.Tax_Amount_Control_List5 Cnty_Tax_Amount_Control_List5,
                PR_EMP_1.Delete_Flag Delete_Flag,
                PR_EMP_1.Employment_Status Employment_Status,
                PR_EMP_1.Minimum_Earnings Minimum_Earnings,
                PR_EMP_1.Number_Of_Dependents Number_Of_Dependents,
                PR_EMP_1.Worker_Comp_Code Worker_Comp_Code,
                PR_EMP_1.Bank_Account_Number Bank_Account_Number,
                PR_EMP_1.Driver_License Driver_License,
                PR_EMP_1.Last_Pay_Rate Last_Pay_Rate,
                PR_EMP_1.Hourly_Rate Hourly_Rate,
                PR_EMP_1.Salary_Amount Salary_Amount,
                PR_EMP_1.Annual_Pay_Rate Annual_Pay_Rate,
                PR_EMP_1.Special_Pay_Rate Special_Pay_Rate,
                PR_EMP_1.Special_Pay_Amount Special_Pay_Amount,
                PR_EMP_1.Meal_Allowance_Rate Meal_Allowance_Rate,
                PR_EMP_1.Department_Code Department_Code,
                PR_EMP_1.Selected_Flag Selected_Flag,
                PR_EMP_1.Months_To_Next_Review Months_To_Next_Review,
                PR_EMP_1.Emergency_Contact Emergency_Contact,
                PR_EMP_1.Emergency_Phone Emergency_Phone,
                PR_EMP_1.Emergency_Relationship Emergency_Relationship,
                PR_EMP_1.Not_Used1 Not_Used1,
                PR_EMP_1.Not_Used2 Not_Used2,
                PR_EMP_1.Not_Used3 Not_Used3,
                PR_EMP_1.Hours_List1 Hours_List1,
                PR_EMP_1.Hours_List2 Hours_List2,
                PR_EMP_1.Hours_List3 Hours_List3,
                PR_EMP_1.Standard_Work_Hours Standard_Work_Hours,
                PR_EMP_1.Union_Code Union_Code,
                PR_EMP_1.Total_Hours Total_Hours,
                PR_EMP_1.Check_Type Check_Type,
                PR_EMP_1.Manual_Check_Number Manual_Check_Number,
                PR_EMP_1.OT_Hours OT_Hours,
                PR_EMP_1.Domicile_Address Domicile_Address,
                PR_EMP_1.Domicile_City Domicile_City,
                PR_EMP_1.Domicile_State Domicile_State,
                PR_EMP_1.Domicile_Zip_Code Domicile_Zip_Code,
                PR_EMP_1.Pay_Rate_Code Pay_Rate_Code,
                PR_EMP_1.Employee_Work_Class Employee_Work_Class,
                PR_EMP_1.ABA_Number ABA_Number,
                PR_EMP_1.Bank_Account_Type Bank_Account_Type,
                PR_EMP_1.Wage_Class Wage_Class,
                PR_EMP_1.Certified_Flag Certified_Flag,
                PR_EMP_1.Billing_Code Billing_Code,
                PR_EMP_1.I9_Flag I9_Flag,
                PR_EMP_1.I9_Expire_Date I9_Expire_Date,
                PR_EMP_1.EEO_Class_Code EEO_Class_Code,
                PR_EMP_1.Stop_Tax_Flag_List1 CntySDI_Stop_Tax_Flag_List1,
                PR_EMP_1.Stop_Tax_Flag_List2 CntySUI_Stop_Tax_Flag_List2,
                PR_EMP_1.Stop_Tax_Flag_List3 LocalSDI_Stop_Tax_Flag_List3,
                PR_EMP_1.Stop_Tax_Flag_List4 LocalSUI_Stop_Tax_Flag_List4,
                PR_EMP_1.Auto_Deposit_Flag Auto_Deposit_Flag,
                PR_EMP_1.Burden_Percent Burden_Percent,
                PR_EMP_1.Prevail_Wage_Fringe_Rate Prevail_Wage_Fringe_Rate,
                PR_EMP_1.Pay_Rate_Percent Pay_Rate_Percent,
                PR_EMP_1.ABA_Number_2 ABA_Number_2,
                PR_EMP_1.ABA_Number_3 ABA_Number_3,
                PR_EMP_1.ABA_Number_4 ABA_Number_4,
                PR_EMP_1.ABA_Number_5 ABA_Number_5,
                PR_EMP_1.Bank_Account_Type_2 Bank_Account_Type_2,
                PR_EMP_1.Bank_Account_Type_3 Bank_Account_Type_3,
                PR_EMP_1.Bank_Account_Type_4 Bank_Account_Type_4,
                PR_EMP_1.Bank_Account_Type_5 Bank_Account_Type_5,
                PR_EMP_1.Bank_Account_Number_2 Bank_Account_Number_2,
                PR_EMP_1.Bank_Account_Number_3 Bank_Account_Number_3,
                PR_EMP_1.Bank_Account_Number_4 Bank_Account_Number_4,
                PR_EMP_1.Bank_Account_Number_5 Bank_Account_Number_5,
                PR_EMP_1.Auto_Deposit_Flag_2 Auto_Deposit_Flag_2,
                PR_EMP_1.Auto_Deposit_Flag_3 Auto_Deposit_Flag_3,
                PR_EMP_1.Auto_Deposit_Flag_4 Auto_Deposit_Flag_4,
                PR_EMP_1.Auto_Deposit_Flag_5 Auto_Deposit_Flag_5,
                PR_EMP_1.Auto_Deposit_Allocation Auto_Deposit_Allocation,
                PR_EMP_1.Auto_Deposit_Rate1 Auto_Deposit_Rate1,
                PR_EMP_1.Auto_Deposit_Rate2 Auto_Deposit_Rate2,
                PR_EMP_1.Auto_Deposit_Rate3 Auto_Deposit_Rate3,
                PR_EMP_1.Auto_Deposit_Rate4 Auto_Deposit_Rate4,
                PR_EMP_1.Auto_Deposit_Rate5 Auto_Deposit_Rate5,
                PR_EMP_1.First_Name First_Name,
                PR_EMP_1.Middle_Name Middle_Name,
                PR_EMP_1.Last_Name Last_Name,
                PR_EMP_1.Occupation Occupation,
                PR_EMP_1.Trade Trade,
                PR_EMP_1.Street_Address2 Street_Address2,
                PR_EMP_1.Domicile_Address2 Domicile_Address2,
                PR_EMP_1.Effective_Date Effective_Date,
                PR_EMP_1.Comments Comments,
                PR_EMP_1.Cost_Center Cost_Center,
                PR_EMP_1.Emp_Foreign Emp_Foreign,
                PR_EMP_1.Perm_Work_Comp Perm_Work_Comp,
                PR_EMP_1.Contact_ID Contact_ID,
                PR_EMP_1.Permanent_Unemployment_State Permanent_Unemployment_State,
                PR_EMP_1.Wrk_Mobile_ID Wrk_Mobile_ID,
                PR_EMP_1.Wrk_Ext_ID Wrk_Ext_ID,
                PR_EMP_1.Encrypted_Social_Security Encrypted_Social_Security,
                PR_EMP_1.Encrypted_Driver_License Encrypted_Driver_License,
                PR_EMP_1.Encrypted_Bank_Account_Number Encrypted_Bank_Account_Number,
                PR_EMP_1.Encrypted_Bank_Account_Number_2 Encrypted_Bank_Account_Number_2,
                PR_EMP_1.Encrypted_Bank_Account_Number_3 Encrypted_Bank_Account_Number_3,
                PR_EMP_1.Encrypted_Bank_Account_Number_4 Encrypted_Bank_Account_Number_4,
                PR_EMP_1.Encrypted_Bank_Account_Number_5 Encrypted_Bank_Account_Number_5,
                PR_EMP_1.id id,

                PR_EMP_3.Legal_First_Name Legal_First_Name,
                PR_EMP_3.Legal_Last_Name Legal_Last_Name,
                PR_EMP_3.Legal_Middle_Name Legal_Middle_Name,
                PR_EMP_3.Legal_Suffix Legal_Suffix,
                PR_EMP_3.Employee_Location,
                PR_EMP_3.Employee_Picture,
                PR_EMP_3.Employee_Mobile_Phone,
                PR_EMP_3.Employee_Fax,
                PR_EMP_3.Employee_Email,
                PR_EMP_3.Employee_Telephone_Memo,
                PR_EMP_3.Employee_Driver_License_State,
                PR_EMP_3.Employee_Driver_License_Expire,
                PR_EMP_3.Employee_Driver_License_Class,
                PR_EMP_3.Employee_Disabled,
                PR_EMP_3.Employee_Disabled_Note,
                PR_EMP_3.Employee_FMLA_Eligible,
                PR_EMP_3.Employee_FMLA_Weeks_Used,
                PR_EMP_3.Employee_FMLA_Weeks_Rem,
                PR_EMP_3.Employee_FMLA_AsOfDate,
                PR_EMP_3.Employee_FMLA_Used,
                PR_EMP_3.Employee_FMLA_Start,
                PR_EMP_3.Employee_FMLA_End,
                PR_EMP_3.Employee_Resume,
                PR_EMP_3.Employee_Application,
                PR_EMP_3.Employee_Transfer_Applicant,
                PR_EMP_3.Employee_Rehire_Rating,
                PR_EMP_3.Employee_Termination_Reason,
                PR_EMP_3.Desired_Salary,
                PR_EMP_3.Relocate,
                PR_EMP_3.Relocate_Memo,
                PR_EMP_3.Travel,
                PR_EMP_3.Travel_Memo,
                PR_EMP_3.Pref_Hours,
                PR_EMP_3.Pref_Status,
                PR_EMP_3.Pref_Shift,
                PR_EMP_3.Employee_FMLA_Incident,
                PR_EMP_3.Emp_Referred,
                PR_EMP_3.Hired_By,
                PR_EMP_3.Hired_By_Name,
                PR_EMP_3.Employee_Suffix,
                PR_EMP_3.Employee_Place_Birth,
                PR_EMP_3.Employee_Citizenship,
                PR_EMP_3.Employee_Security_Stat,
                PR_EMP_3.Employee_Veteran_Stat,
                PR_EMP_3.Employee_New_Vet,
                PR_EMP_3.Employee_Extension,
                PR_EMP_3.Scheduling_Status,
                PR_EMP_3.Lst_Equ_Comp,
                PR_EMP_3.Lst_Equ_Code,
                PR_EMP_3.Summary_Post_Flag,
                PR_EMP_3.Apprentice_Flag,
                PR_EMP_3.Apprentice_ID,
                PR_EMP_3.Apprentice_Wage_Percent,
                PR_EMP_3.Employee_Personal_Email,
                PR_EMP_3.Employee_W4_Two_Jobs_Flag,
                PR_EMP_3.Employee_W4_Dependent_Amt,
                PR_EMP_3.Employee_W4_Other_Income,
                PR_EMP_3.Employee_W4_Other_Deduct,
                PR_LAST.Last_Job_Number Last_Job_Number,
                PR_LAST.Last_Job_Company Last_Job_Company,
                PR_LAST.Last_Job_Date Last_Job_Date,
                PR_LAST.Suppress_Last_Job_Flag Suppress_Last_Job_Flag,
                PR_LAST.Last_Equipment_Code Last_Equipment_Code,
                PR_LAST.Last_Equipment_Company Last_Equipment_Company,
                PR_LAST.Last_Equipment_Date Last_Equipment_Date
            FROM 
                PR_EMPLOYEE_MASTER_1_MC PR_EMP_1 WITH (NOLOCK)
                JOIN PR_EMPLOYEE_MASTER_3_MC PR_EMP_3 WITH (NOLOCK) ON 
                    PR_EMP_1.Company_Code = PR_EMP_3.Company_Code AND 
                    PR_EMP_1.Employee_Code = PR_EMP_3.Employee_Code
                JOIN PR_EMPLOYEE_LAST_ENTRIES_MC PR_LAST WITH (NOLOCK) ON 
                    PR_EMP_1.Company_Code = PR_LAST.Company_Code AND 
                    PR_EMP_1.Employee_Code = PR_LAST.Employee_Code";

        /// <summary>
        /// Initializes a new instance of the <see cref="EmployeesDataReader"/> class.
        /// </summary>
        /// <param name="systemConfig">The system configuration.</param>
        /// <param name="logger">INTENTIONALLY NON-DOCUMENTED.</param>
        public EmployeesDataReader(SpectrumSystemConfig systemConfig, ILogger logger)
            : base(systemConfig, logger)
        {
        }

        /// <inheritdoc />
        public JToken GetSingleEmployee(string companyCode, string employeeCode)
        {
            // The config is looked up from the caller's company code, and both its connection
            // string and its own CompanyCode are used below, so the query filters on the
            // configured code rather than on the argument.
            var companyConfig = this.GetSpectrumCompanyConfig(companyCode);

            // All four queries share this connection and run one after another on it. The using
            // block disposes the connection when the method returns or throws, including after the
            // exception SingleOrDefault raises.
            using (var connection = new SqlConnection(companyConfig.ConnectionString))
            {
                // The base SELECT is const, so this concatenation happens at compile time.
                // Company_Code is compared as stored, but Employee_Code is trimmed on both sides:
                // a stored "  42 " matches an argument of " 42". Because EMPLOYEE_SQL uses inner
                // joins, an employee with no row in the master-3 or last-entries table is not
                // found at all.
                const string GET_SINGLE_EMPLOYEE_SQL = EMPLOYEE_SQL + @" WHERE PR_EMP_1.Company_Code = @CompanyCode AND LTRIM(RTRIM(PR_EMP_1.Employee_Code)) = @EmployeeCode ORDER BY PR_EMP_1.Company_Code, PR_EMP_1.Employee_Code";

                // employeeCode.Trim() is evaluated here, so a null employee code throws
                // NullReferenceException before any query runs. The trimmed value is passed as a
                // parameter rather than spliced into the SQL text.
                var rawEmployees = this.QueryToJObjectEnumerable(GET_SINGLE_EMPLOYEE_SQL, new { CompanyCode = companyConfig.CompanyCode, EmployeeCode = employeeCode.Trim() }, connection);

                // The dates child is filtered the same way as the parent, by configured company
                // and trimmed employee code. Match compares the untrimmed key values of parent and
                // child with JToken.DeepEquals, so the keys must be equal in both value and token
                // type. Rows whose stored codes differ only in padding would pass the SQL filter
                // but fail to match here.
                var employeeDatesChild = new ChildForJoin
                {
                    Child = this.QueryToJObjectEnumerable("SELECT * FROM PR_EMPLOYEE_DATES_MC WITH (NOLOCK) WHERE Company_Code = @CompanyCode AND LTRIM(RTRIM(Employee_Code)) = @EmployeeCode ORDER BY Company_Code, Employee_Code", new { CompanyCode = companyConfig.CompanyCode, EmployeeCode = employeeCode.Trim() }, connection),
                    ParentPropertyNameToCreate = "PR_EMPLOYEE_DATES",
                    ChildPropertiesToRemove = new[] { "Company_Code", "Employee_Code" },
                    Match = (p, c) => JToken.DeepEquals(p["Company_Code"], c["Company_Code"]) && JToken.DeepEquals(p["Employee_Code"], c["Employee_Code"])
                };

                // The rate revision child uses the same filter, key list and exact-equality Match
                // as the dates child; only the source table and the property name created on the
                // parent differ.
                var employeeRateChangesChild = new ChildForJoin
                {
                    Child = this.QueryToJObjectEnumerable("SELECT * FROM PR_RATE_REVISION_MC WITH (NOLOCK) WHERE Company_Code = @CompanyCode AND LTRIM(RTRIM(Employee_Code)) = @EmployeeCode ORDER BY Company_Code, Employee_Code", new { CompanyCode = companyConfig.CompanyCode, EmployeeCode = employeeCode.Trim() }, connection),
                    ParentPropertyNameToCreate = "PR_RATE_REVISIONS",
                    ChildPropertiesToRemove = new[] { "Company_Code", "Employee_Code" },
                    Match = (p, c) => JToken.DeepEquals(p["Company_Code"], c["Company_Code"]) && JToken.DeepEquals(p["Employee_Code"], c["Employee_Code"])
                };

                // Each user-field detail row gets its value and label from the first setup prompt
                // that is non-empty, checked as text, then date, then amount. For example, with
                // Prompt empty and Date_Prompt "Start", the Value is Date_Field in ISO 8601 form
                // (style 127) and the Prompt is "Start". With no setup row, the LEFT JOIN gives
                // NULLs, LEN(NULL) > 0 is not true, and both columns are NULL while the row stays.
                // A sequence that has both an 'ALL' setup row and a company-specific setup row
                // yields one row for each.
                var employeeCustomFields = new ChildForJoin
                {
                    Child = this.QueryToJObjectEnumerable(@"select 
                    uf.Company_Code,
                    uf.Employee_Code,
                    uf.User_Def_Sequence,
                    case 
                    when Len(us.Prompt) > 0 then uf.Alpha_Field
                    when Len(us.Date_Prompt) > 0 then CONVERT(VARCHAR, uf.Date_Field, 127)
                    when Len(us.Amount_Prompt) > 0 then cast(uf.Amount_Field as varchar)
                    else null
                    end as [Value],
                    case 
                    when Len(us.Prompt) > 0 then us.Prompt
                    when Len(us.Date_Prompt) > 0 then us.Date_Prompt
                    when Len(us.Amount_Prompt) > 0 then us.Amount_Prompt
                    else null
                    end as Prompt,
                    us.Sequence,
                    us.Display_Mask
                    FROM PR_EMPLOYEE_MASTER_1_MC mc WITH (NOLOCK)
                    INNER JOIN PR_EMP_USER_FIELDS_DET_MC uf WITH (NOLOCK) ON mc.Company_Code = uf.Company_Code AND mc.Employee_Code = uf.Employee_Code
                    left outer join PA_USER_FIELDS_SETUP_U_MC us WITH (NOLOCK) 
                    on uf.User_Def_Sequence = us.User_Def_Sequence and Entry_type = 'EMP' and(us.Company_Code = 'ALL' or uf.Company_Code = us.Company_Code)
                     WHERE uf.Company_Code = @CompanyCode AND LTRIM(RTRIM(uf.Employee_Code)) = @EmployeeCode
                    order by uf.Company_Code, uf.Employee_Code, uf.User_Def_Sequence
                    ", new { CompanyCode = companyConfig.CompanyCode, EmployeeCode = employeeCode.Trim() }, connection),
                    ParentPropertyNameToCreate = "__custom_objects",
                    ChildPropertiesToRemove = new[] { "Company_Code", "Employee_Code" },
                    Match = (p, c) => JToken.DeepEquals(p["Company_Code"], c["Company_Code"]) && JToken.DeepEquals(p["Employee_Code"], c["Employee_Code"])
                };

                // The parent rows and the three child sets go to the base class join in this
                // order; each child carries its own target property name and its own Match
                // delegate.
                var result = this.JoinParentAndChildren(rawEmployees, employeeDatesChild, employeeRateChangesChild, employeeCustomFields);

                // Count() enumerates the joined result once, and SingleOrDefault below enumerates
                // it again.
                if (result.Count() > 1)
                {
                    // The log uses the caller's companyCode and employeeCode as given, which may
                    // differ from the configured company code and the trimmed employee code used
                    // in the query.
                    this.Logger.Error($"More than one employee was found for company code {companyCode}, employee code {employeeCode}");
                }

                // With zero matches this returns null. With more than one match SingleOrDefault
                // throws InvalidOperationException, so the error logged above is written just
                // before that exception leaves the method.
                return result.SingleOrDefault();
            }

        }
            
        /// <inheritdoc />
        public IEnumerable<int> GetEmployeeCodesInRange(string companyCode, int low, int high)
        {
            // Unlike GetSingleEmployee, this method passes the caller's companyCode straight into
            // the query; the config is used only for its connection string.
            using (var connection = new SqlConnection(this.GetSpectrumCompanyConfig(companyCode).ConnectionString))
            {
                // ISNUMERIC accepts values such as "1.5", "1e3" or "$", and these cannot be read
                // as int. SQL Server does not promise to evaluate ISNUMERIC before the range
                // comparison. Codes are therefore read with TRY_CONVERT, and any code that cannot
                // be read as int gives NULL and is left out.
                const string GET_RANGE_SQL = @"SELECT TRY_CONVERT(int, Employee_Code) AS Employee_Code FROM [PR_EMPLOYEE_MASTER_1_MC] WITH (NOLOCK) WHERE Company_Code = @company AND ISNUMERIC(Employee_Code) = 1 AND TRY_CONVERT(int, Employee_Code) >= @low AND TRY_CONVERT(int, Employee_Code) <= @high ";
                // Dapper buffers by default, so every row is read into a list before the using
                // block disposes the connection. Both bounds are inclusive, and low greater than
                // high gives an empty result. Codes that convert to the same int, such as "7" and
                // "007", each produce a 7, so the sequence can hold duplicates.
                return connection.Query<int>(GET_RANGE_SQL, new { company = companyCode, low, high });
            }
        }

        /// <inheritdoc />
        public string GetNextEmployeeCode(string companyCode)
        {
            // Only the connection string is taken from this config; the query filters on the
            // caller's companyCode.
            var spectrumCompanyConfig = this.GetSpectrumCompanyConfig(companyCode);
            // Unlike the other queries this one has no NOLOCK hint, so it waits on uncommitted
            // writes to the table. Codes are converted to int before MAX. A numeric code that does
            // not fit an int, or one with a decimal point such as "1.5", is skipped.
            const string GET_MAX_EMPLOYEE_SQL = "SELECT MAX(TRY_CONVERT(int, [Employee_Code])) FROM [PR_EMPLOYEE_MASTER_1_MC] WHERE Company_Code = @company AND ISNUMERIC(Employee_Code) = 1";
            using (var connection = new SqlConnection(spectrumCompanyConfig.ConnectionString))
            {
                // MAX runs over the numbers, so with codes "9" and "10" it returns 10 and the
                // proposal is "11". An empty company gives NULL, which becomes 0 here, so the
                // result is "1".
                // Two callers reading at the same time get the same proposal, because nothing
                // reserves the code.
                var newMax = (connection.QuerySingleOrDefault<int?>(GET_MAX_EMPLOYEE_SQL, new { company = companyCode }) ?? 0) + 1;
                // The string holds just the number, with no padding or prefix, so it follows the
                // numeric format of the codes MAX read rather than the width of stored codes such
                // as "007".
                return newMax.ToString();
            }
        }

        /// <inheritdoc />
        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            // Appended to EMPLOYEE_SQL below; it filters by company only, so every employee of the
            // company that passes the three inner joins is returned, ordered by company and
            // employee code.
            const string EMPLOYEE_WHERE = " WHERE PR_EMP_1.Company_Code = @CompanyCode ORDER BY PR_EMP_1.Company_Code, PR_EMP_1.Employee_Code";

            // Because this method is an iterator, none of its queries run when it is called. They
            // run on the first MoveNext, so the caller must keep the connection usable until
            // enumeration starts.
            var rawEmployees = this.QueryToJObjectEnumerable(EMPLOYEE_SQL + EMPLOYEE_WHERE, new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection);

            // This query joins only master table 1. It can therefore return dates for an employee
            // whom the parent query drops for lacking a master-3 or last-entries row. Such rows
            // have no parent to be attached to.
            const string EMPLOYEE_DATES_SQL = @"SELECT 
                            ed.* 
                        FROM 
                            PR_EMPLOYEE_DATES_MC ed WITH (NOLOCK)
                            JOIN PR_EMPLOYEE_MASTER_1_MC emp WITH (NOLOCK) ON
                                ed.Company_Code = emp.Company_Code AND 
                                ed.Employee_Code = emp.Employee_Code
                        WHERE 
                            ed.Company_Code = @CompanyCode 
                        ORDER BY 
                            ed.Company_Code, ed.Employee_Code";
            // All child sets are loaded for the whole company up front, so a company's data is
            // read in four queries rather than one query per employee.
            var employeeDates = this.QueryToJObjectEnumerable(EMPLOYEE_DATES_SQL, new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection);

            // Unlike the dates query, this one repeats all three joins of the parent query, so it
            // returns revisions only for employees that the parent query can also return.
            const string EMPLOYEE_RATE_CHANGES_SQL = @"SELECT 
	                        rr.*
                        FROM 
	                        PR_RATE_REVISION_MC rr WITH (NOLOCK)
	                        JOIN PR_EMPLOYEE_MASTER_1_MC emp WITH (NOLOCK) ON
		                        rr.Company_Code = emp.Company_Code AND
		                        rr.Employee_Code = emp.Employee_Code
                            JOIN PR_EMPLOYEE_MASTER_3_MC PR_EMP_3 WITH (NOLOCK) ON 
                                emp.Company_Code = PR_EMP_3.Company_Code AND 
                                emp.Employee_Code = PR_EMP_3.Employee_Code
                            JOIN PR_EMPLOYEE_LAST_ENTRIES_MC PR_LAST WITH (NOLOCK) ON 
                                emp.Company_Code = PR_LAST.Company_Code AND 
                                emp.Employee_Code = PR_LAST.Employee_Code
                        WHERE 
		                        rr.Company_Code = @CompanyCode 
                        ORDER BY rr.Company_Code, rr.Employee_Code";
            // Like the other sets, the rows are ordered by company and employee code, the same key
            // order as the parent rows.
            var employeeRateChanges = this.QueryToJObjectEnumerable(EMPLOYEE_RATE_CHANGES_SQL, new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection);

            // Same value and prompt selection as in GetSingleEmployee, but for every employee of
            // the company. The extra sort on User_Def_Sequence keeps each employee's fields in
            // sequence order in the child set handed to the join.
            const string EMPLOYEE_CUSTOM_FIELDS = @"SELECT 
                            uf.Company_Code,
                            uf.Employee_Code,
                            uf.User_Def_Sequence,
                            CASE
                                WHEN Len(us.Prompt) > 0 then uf.Alpha_Field
                                WHEN Len(us.Date_Prompt) > 0 then CONVERT(VARCHAR, uf.Date_Field, 127)
                                WHEN Len(us.Amount_Prompt) > 0 then cast(uf.Amount_Field as varchar)
                                ELSE null
                            END as [Value],
                            CASE 
                                WHEN Len(us.Prompt) > 0 then us.Prompt
                                WHEN Len(us.Date_Prompt) > 0 then us.Date_Prompt
                                WHEN Len(us.Amount_Prompt) > 0 then us.Amount_Prompt
                                ELSE null
                            END as Prompt,
                            us.Sequence,
                            us.Display_Mask
                        FROM 
                            PR_EMPLOYEE_MASTER_1_MC mc WITH (NOLOCK)
                            INNER JOIN PR_EMP_USER_FIELDS_DET_MC uf WITH (NOLOCK) ON mc.Company_Code = uf.Company_Code AND mc.Employee_Code = uf.Employee_Code
                            LEFT OUTER JOIN PA_USER_FIELDS_SETUP_U_MC us WITH (NOLOCK) ON 
                                uf.User_Def_Sequence = us.User_Def_Sequence AND
                                Entry_type = 'EMP' AND (us.Company_Code = 'ALL' OR uf.Company_Code = us.Company_Code)
                        WHERE 
                            uf.Company_Code = @CompanyCode
                        ORDER BY 
                            uf.Company_Code, uf.Employee_Code, uf.User_Def_Sequence";
            // The parameter uses the configured CompanyCode, the same value used by the parent
            // query and the other child queries.
            var customFields = this.QueryToJObjectEnumerable(EMPLOYEE_CUSTOM_FIELDS, new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection);

            // The three property names given here match those used in GetSingleEmployee, so both
            // paths produce the same shape of JSON; only the Match rule differs.
            var employeeDatesChild = this.BuildChildForJoin("PR_EMPLOYEE_DATES", employeeDates);
            var employeeRateChangesChild = this.BuildChildForJoin("PR_RATE_REVISIONS", employeeRateChanges);
            var employeeCustomFields = this.BuildChildForJoin("__custom_objects", customFields);
            // The join runs only when enumeration reaches this line, and it receives the three
            // children in the same order as the single-employee path.
            var result = this.JoinParentAndChildren(rawEmployees, employeeDatesChild, employeeRateChangesChild, employeeCustomFields);
            // Re-yielding each item keeps this method an iterator, so the caller receives
            // employees one at a time from the joined result.
            foreach (var employee in result)
            {
                // Each yielded token is a parent row from the join, with the three child
                // properties created on it.
                yield return employee;
            }
        }

        /// <summary>
        /// Used as the Match delegate for the bulk path. It compares key values as strings rather
        /// than as JSON tokens, so a child whose keys differ from the parent's only in letter case
        /// still matches.
        /// </summary>
        private bool MatchFn(JObject p, JObject c)
        {
            // The comparison depends on the thread's current culture. For example, under a Turkish
            // culture "i" and "I" are not equal even when case is ignored.
            const StringComparison COMPARISON_TYPE = StringComparison.CurrentCultureIgnoreCase;
            // Both keys must match. The && operator short-circuits, so Employee_Code is compared
            // only when Company_Code already matches.
            return StringOrEmpty(p, "Company_Code").Equals(StringOrEmpty(c, "Company_Code"), COMPARISON_TYPE) &&
                   StringOrEmpty(p, "Employee_Code").Equals(StringOrEmpty(c, "Employee_Code"), COMPARISON_TYPE);
        }

        /// <summary>
        /// Builds each of the three bulk-path children the same way. Only the property name created
        /// on the parent and the child rows vary from call to call.
        /// </summary>
        private ChildForJoin BuildChildForJoin(string parentPropertyNameToCreate, IEnumerable<JObject> data)
        {
            // Every child built here lists the same two key columns and uses MatchFn, bound to
            // this instance, as its Match delegate.
            return new ChildForJoin
            {
                Child = data,
                ParentPropertyNameToCreate = parentPropertyNameToCreate,
                ChildPropertiesToRemove = new[] { "Company_Code", "Employee_Code" },
                Match = this.MatchFn
            };
        }
    }
}
