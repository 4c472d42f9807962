/*
 * Reads employee rows from a SQL Server view and returns them as JSON tokens, one per employee.
 * GetSpectrumObjects overrides the base reader to list every employee of one configured company
 * over a connection the caller supplies. GetSingleEmployee resolves the company's config itself,
 * opens its own connection, and looks up one employee by trimmed code. Both rely on the base
 * class's QueryToJObjectEnumerable to run a parameterized query and turn each row into a JObject.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employees_lite
{
    using ConfigModels;
    using Newtonsoft.Json.Linq;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;

    /// <summary>
    /// Reads rows from the zVelrilin_pr_1_employees_lite view, either every employee of one company
    /// or a single employee, and returns each row as a JSON object.
    /// </summary>
    public class EmployeesLiteDataReader : SpectrumDataReaderBase, IEmployeesLiteDataReader
    {
        /// <summary>
        /// Holds the column list with no WHERE clause. GetSpectrumObjects appends its own filter
        /// and ordering, so any appended text must begin with a space and use the PR_EMP alias.
        /// Columns listed without an alias keep their view column names in the resulting JSON.
        /// </summary>
        private const string EMPLOYEE_SQL = @"SELECT  
                PR_EMP.Company_Code Company_Code,
                PR_EMP.Employee_Code Employee_Code,
                PR_EMP.Employee_Name Employee_Name,
                PR_EMP.Alpha_Sort Alpha_Sort,
                PR_EMP.Hire_Employee_Date_List1 Hire_Employee_Date_List1,
                PR_EMP.Rehire_Employee_Date_List2 Rehire_Employee_Date_List2,
                PR_EMP.Termination_Employee_Date_List3 Termination_Employee_Date_List3,
                PR_EMP.Casual_Flag Casual_Flag,
                PR_EMP.Title Title,
                PR_EMP.Supervisor_Code Supervisor_Code,
                PR_EMP.Delete_Flag Delete_Flag,
                PR_EMP.Employment_Status Employment_Status,
                PR_EMP.Worker_Comp_Code Worker_Comp_Code,
                PR_EMP.Department_Code Department_Code,
                PR_EMP.Union_Code Union_Code,
                PR_EMP.Employee_Work_Class Employee_Work_Class,
                PR_EMP.Wage_Class Wage_Class,
                PR_EMP.Certified_Flag Certified_Flag,
                PR_EMP.EEO_Class_Code EEO_Class_Code,
                PR_EMP.First_Name First_Name,
                PR_EMP.Middle_Name Middle_Name,
                PR_EMP.Last_Name Last_Name,
                PR_EMP.Occupation Occupation,
                PR_EMP.Trade Trade,
                PR_EMP.Effective_Date Effective_Date,
                PR_EMP.Comments Comments,
                PR_EMP.Cost_Center Cost_Center,
                PR_EMP.Contact_ID Contact_ID,
                PR_EMP.Wrk_Mobile_ID Wrk_Mobile_ID,
                PR_EMP.Wrk_Ext_ID Wrk_Ext_ID,
                PR_EMP.id id,
                PR_EMP.Legal_First_Name Legal_First_Name,
                PR_EMP.Legal_Last_Name Legal_Last_Name,
                PR_EMP.Legal_Middle_Name Legal_Middle_Name,
                PR_EMP.Legal_Suffix Legal_Suffix,
                PR_EMP.Employee_Location,
                PR_EMP.Employee_Picture,
                PR_EMP.Employee_Mobile_Phone,
                PR_EMP.Employee_Fax,
                PR_EMP.Employee_Email,
                PR_EMP.Employee_Telephone_Memo,
                PR_EMP.Employee_Rehire_Rating,
                PR_EMP.Employee_Termination_Reason,
                PR_EMP.Employee_Suffix,
                PR_EMP.Summary_Post_Flag,
                PR_EMP.Apprentice_ID,
                PR_EMP.Apprentice_Wage_Percent
            FROM 
                zVelrilin_pr_1_employees_lite PR_EMP";

        /// <summary>
        /// Only the system config and logger come from the caller; the base constructor's third
        /// argument is passed as null.
        /// </summary>
        public EmployeesLiteDataReader(
            ConfigModels.SpectrumSystemConfig systemConfig,
            GnetLogger.ILogger logger) : base(systemConfig, logger, null)
        {

        }

        /// <summary>
        /// Returns the single matching employee as a JObject, or null when no row matches. When two
        /// or more rows match, an error is logged first and SingleOrDefault then throws
        /// InvalidOperationException, so the call still fails after the duplicate is recorded.
        /// </summary>
        public JToken GetSingleEmployee(string companyCode, string employeeCode)
        {
            // The query filters on config.CompanyCode rather than the raw companyCode argument, so
            // SQL receives whatever code the config holds for that company.
            var config = GetSpectrumCompanyConfig(companyCode);

            // The using declaration disposes this connection when the method returns; unlike
            // GetSpectrumObjects, no caller connection is involved.
            using var conn = new SqlConnection(config.ConnectionString);
            // Uses the same columns as EMPLOYEE_SQL plus a filter. Employee codes are compared
            // after trimming both sides, the column with LTRIM(RTRIM()) and the argument with
            // Trim(), so a stored " 1001 " matches "1001". The company code is compared exactly.
            var test = @"SELECT  
                PR_EMP.Company_Code Company_Code,
                PR_EMP.Employee_Code Employee_Code,
                PR_EMP.Employee_Name Employee_Name,
                PR_EMP.Alpha_Sort Alpha_Sort,
                PR_EMP.Hire_Employee_Date_List1 Hire_Employee_Date_List1,
                PR_EMP.Rehire_Employee_Date_List2 Rehire_Employee_Date_List2,
                PR_EMP.Termination_Employee_Date_List3 Termination_Employee_Date_List3,
                PR_EMP.Casual_Flag Casual_Flag,
                PR_EMP.Title Title,
                PR_EMP.Supervisor_Code Supervisor_Code,
                PR_EMP.Delete_Flag Delete_Flag,
                PR_EMP.Employment_Status Employment_Status,
                PR_EMP.Worker_Comp_Code Worker_Comp_Code,
                PR_EMP.Department_Code Department_Code,
                PR_EMP.Union_Code Union_Code,
                PR_EMP.Employee_Work_Class Employee_Work_Class,
                PR_EMP.Wage_Class Wage_Class,
                PR_EMP.Certified_Flag Certified_Flag,
                PR_EMP.EEO_Class_Code EEO_Class_Code,
                PR_EMP.First_Name First_Name,
                PR_EMP.Middle_Name Middle_Name,
                PR_EMP.Last_Name Last_Name,
                PR_EMP.Occupation Occupation,
                PR_EMP.Trade Trade,
                PR_EMP.Effective_Date Effective_Date,
                PR_EMP.Comments Comments,
                PR_EMP.Cost_Center Cost_Center,
                PR_EMP.Contact_ID Contact_ID,
                PR_EMP.Wrk_Mobile_ID Wrk_Mobile_ID,
                PR_EMP.Wrk_Ext_ID Wrk_Ext_ID,
                PR_EMP.id id,
                PR_EMP.Legal_First_Name Legal_First_Name,
                PR_EMP.Legal_Last_Name Legal_Last_Name,
                PR_EMP.Legal_Middle_Name Legal_Middle_Name,
                PR_EMP.Legal_Suffix Legal_Suffix,
                PR_EMP.Employee_Location,
                PR_EMP.Employee_Picture,
                PR_EMP.Employee_Mobile_Phone,
                PR_EMP.Employee_Fax,
                PR_EMP.Employee_Email,
                PR_EMP.Employee_Telephone_Memo,
                PR_EMP.Employee_Rehire_Rating,
                PR_EMP.Employee_Termination_Reason,
                PR_EMP.Employee_Suffix,
                PR_EMP.Summary_Post_Flag,
                PR_EMP.Apprentice_ID,
                PR_EMP.Apprentice_Wage_Percent
            FROM 
                zVelrilin_pr_1_employees_lite PR_EMP WHERE PR_EMP.Company_Code = @CompanyCode AND LTRIM(RTRIM(PR_EMP.Employee_Code)) = @EmployeeCode ORDER BY PR_EMP.Company_Code, PR_EMP.Employee_Code";
            // Calling Trim on employeeCode means a null code throws NullReferenceException before
            // any query runs.
            var empResults = QueryToJObjectEnumerable(
                test,
                new { CompanyCode = config.CompanyCode, EmployeeCode = employeeCode.Trim() },
                conn
                );

            // Count() enumerates the results to detect duplicates. For example, two rows for code
            // 1001 log the error here and then make SingleOrDefault below throw.
            if (empResults.Count() > 1)
            {
                Logger.Error(
                    $"More than one employee was found for company code { companyCode }, employee code { employeeCode }",
                    null);
            }

            return empResults.SingleOrDefault();
        }

        /// <summary>
        /// Rows come back ordered by Company_Code, then Employee_Code; because the filter fixes the
        /// company, this is effectively ordering by employee code. The connection belongs to the
        /// caller and is not disposed here.
        /// </summary>
        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            // This is an iterator method, so the query is not issued until the caller starts
            // enumerating, and the supplied connection must still be usable at that point.
            IEnumerable<JObject> results = QueryToJObjectEnumerable(
                EMPLOYEE_SQL + " WHERE PR_EMP.Company_Code = @CompanyCode ORDER BY PR_EMP.Company_Code, PR_EMP.Employee_Code",
                new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode },
                connection
                );

            // Each JObject is yielded as a JToken to match the base signature; rows pass through
            // unchanged.
            foreach (var result in results)
            {
                yield return result;
            }
        }
    }
}
