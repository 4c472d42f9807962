/*
 * Creates an employee through four web service calls and records each result on the request object
 * it receives. UpsertEmployee first runs the add, taking the employee code from the request or
 * from GetNextEmployeeCode's database lookup. It then runs UpdateEmp_Req, UpdateEmp_Personal and
 * UpdateEmp_PR_Tax, each only once the add has succeeded and only while its own status flag is
 * false. Results are written back onto the object that is returned, so passing the same object
 * again retries just the steps that have not succeeded. The four clients are built once from the
 * base URL and reused.
 */
using Dapper;
using GnetLogger;
using PriviNia.Partners.SeltaZa.Sdx;
using System;
using System.Data.SqlClient;

namespace PriviNia.Partners.SeltaZa.SdxPartials
{
    public class EmployeeUpsertService
    {
        /// <summary>
        /// One client per service call, all built from the same base URL; UpsertEmployee calls each
        /// at most once per run.
        /// </summary>
        AddEmp_ReqService ServiceAddEmp;
        UpdateEmp_ReqService ServiceUpdateEmp;
        UpdateEmp_PR_TaxService ServiceUpdateEmpTax;
        UpdateEmp_PersonalService ServiceUpdateEmpPersonal;

        /// <summary>
        /// Fallback company code, used whenever the request's Company_Code is null or whitespace.
        /// </summary>
        private string CompanyCode { get; }
        /// <summary>
        /// Passed unchanged as the first argument of every service call.
        /// </summary>
        private string AuthorizationId { get; }

        /// <summary>
        /// Read only by GetNextEmployeeCode, which opens a new connection for each lookup.
        /// </summary>
        private string ConnectionString { get; }

        private ILogger Log { get; }

        public EmployeeUpsertService(string connectionString, string baseUrl, string authorizationId, string companyCode, ILogger log)
        {
            ServiceAddEmp = new AddEmp_ReqService(baseUrl);
            ServiceUpdateEmp = new UpdateEmp_ReqService(baseUrl);
            ServiceUpdateEmpTax = new UpdateEmp_PR_TaxService(baseUrl);
            ServiceUpdateEmpPersonal = new UpdateEmp_PersonalService(baseUrl);

            CompanyCode = companyCode;
            AuthorizationId = authorizationId;
            Log = log;
            ConnectionString = connectionString;
        }

        /// <summary>
        /// Returns the same instance it was given, with its flags and messages updated. An
        /// exception in any step is caught and logged, so the remaining steps of that run are
        /// skipped and the flags keep the values set so far.
        /// </summary>
        public EmployeeServiceRequestObject UpsertEmployee(EmployeeServiceRequestObject employeeServiceRequestObject)
        {
            // New ids are made on every call, even for steps that are skipped, so a retry sends
            // fresh ids rather than those of the failed attempt.
            Guid transactionId1 = Guid.NewGuid();
            Guid transactionId2 = Guid.NewGuid();
            Guid transactionId3 = Guid.NewGuid();
            Guid transactionId4 = Guid.NewGuid();

            try
            {
                if (!employeeServiceRequestObject.AddEmp_ReqStatus)
                {
                    var nextEmployeeCode = !string.IsNullOrWhiteSpace(employeeServiceRequestObject.PurposedEmployeeCode)
                        ? employeeServiceRequestObject.PurposedEmployeeCode
                        : GetNextEmployeeCode(string.IsNullOrWhiteSpace(employeeServiceRequestObject.Company_Code) ? CompanyCode : employeeServiceRequestObject.Company_Code);

                    // Written back before the add, so a failed add leaves the code on the object
                    // and a retry sends it again instead of looking up a new one.
                    employeeServiceRequestObject.PurposedEmployeeCode = nextEmployeeCode;

                    var addEmpReqResponse = ServiceAddEmp.AddEmp_Req(AuthorizationId, transactionId1,
                        string.IsNullOrWhiteSpace(employeeServiceRequestObject.Company_Code) ? CompanyCode : employeeServiceRequestObject.Company_Code, employeeServiceRequestObject);

                    // Success is judged by an empty or null ErrorColumn alone.
                    if (string.IsNullOrEmpty(addEmpReqResponse.ErrorColumn))
                    {
                        employeeServiceRequestObject.AddEmp_ReqStatus = true;
                        employeeServiceRequestObject.ResponseAddEmp_ReqMessage = "Success";
                        Log.Info($"AddEmp_Req {employeeServiceRequestObject.PurposedEmployeeCode} finished successfully");
                    }
                    else
                    {
                        employeeServiceRequestObject.AddEmp_ReqStatus = false;
                        employeeServiceRequestObject.ResponseAddEmp_ReqMessage =
                            $"{addEmpReqResponse.ErrorColumn} | {addEmpReqResponse.ErrorDescription}";
                        Log.Error(
                            $"AddEmp_Req {employeeServiceRequestObject.PurposedEmployeeCode} failed to insert. Error: {addEmpReqResponse}");
                    }
                }

                // Runs only after an add that succeeded in this call or an earlier one, and only
                // until this step succeeds. Its result does not gate the personal and tax steps.
                if (employeeServiceRequestObject.AddEmp_ReqStatus && !employeeServiceRequestObject.UpdateEmp_ReqStatus)
                {

                    var updateEmpReqResponse = ServiceUpdateEmp.UpdateEmp_Req(AuthorizationId, transactionId2,
                        string.IsNullOrWhiteSpace(employeeServiceRequestObject.Company_Code) ? CompanyCode : employeeServiceRequestObject.Company_Code, employeeServiceRequestObject);

                    if (!string.IsNullOrEmpty(updateEmpReqResponse.ErrorColumn))
                    {
                        employeeServiceRequestObject.UpdateEmp_ReqStatus = false;
                        employeeServiceRequestObject.ResponseUpdateEmp_ReqMessage = $"{updateEmpReqResponse.ErrorColumn} | {updateEmpReqResponse.ErrorDescription}";
                        Log.Error($"UpdateEmp_Req {employeeServiceRequestObject.PurposedEmployeeCode} failed to insert. Error: {updateEmpReqResponse}");
                    }
                    else
                    {
                        employeeServiceRequestObject.UpdateEmp_ReqStatus = true;
                        employeeServiceRequestObject.ResponseUpdateEmp_ReqMessage = "Success";
                        Log.Info($"UpdateEmp_Req {employeeServiceRequestObject.PurposedEmployeeCode} finished successfully");
                    }
                }

                // Same gating as the step above; a failed UpdateEmp_Req does not stop this call.
                if (employeeServiceRequestObject.AddEmp_ReqStatus && !employeeServiceRequestObject.UpdateEmp_PersonalStatus)
                {

                    var updateEmpPersonalResponse = ServiceUpdateEmpPersonal.UpdateEmp_Personal(AuthorizationId, transactionId3,
                        string.IsNullOrWhiteSpace(employeeServiceRequestObject.Company_Code) ? CompanyCode : employeeServiceRequestObject.Company_Code, employeeServiceRequestObject);

                    if (!string.IsNullOrEmpty(updateEmpPersonalResponse.ErrorColumn))
                    {
                        employeeServiceRequestObject.UpdateEmp_PersonalStatus = false;
                        employeeServiceRequestObject.ResponseUpdateEmp_PersonalMessage =
                            $"{updateEmpPersonalResponse.ErrorColumn} | {updateEmpPersonalResponse.ErrorDescription}";
                        Log.Error(
                            $"UpdateEmp_Personal {employeeServiceRequestObject.PurposedEmployeeCode} failed to insert. Error: {updateEmpPersonalResponse}");
                    }
                    else
                    {
                        employeeServiceRequestObject.UpdateEmp_PersonalStatus = true;
                        employeeServiceRequestObject.ResponseUpdateEmp_PersonalMessage = "Success";
                        Log.Info($"UpdateEmp_Personal {employeeServiceRequestObject.PurposedEmployeeCode} finished successfully");
                    }
                }

                if (employeeServiceRequestObject.AddEmp_ReqStatus && !employeeServiceRequestObject.UpdateEmp_PR_TaxStatus)
                {

                    var updateEmpPrTaxResponse = ServiceUpdateEmpTax.UpdateEmp_PR_Tax(AuthorizationId, transactionId4,
                        string.IsNullOrWhiteSpace(employeeServiceRequestObject.Company_Code) ? CompanyCode : employeeServiceRequestObject.Company_Code, employeeServiceRequestObject);

                    if (!string.IsNullOrEmpty(updateEmpPrTaxResponse.ErrorColumn))
                    {
                        employeeServiceRequestObject.UpdateEmp_PR_TaxStatus = false;
                        employeeServiceRequestObject.ResponseUpdateEmp_PR_TaxMessage =
                            $"{updateEmpPrTaxResponse.ErrorColumn} | {updateEmpPrTaxResponse.ErrorDescription}";
                        Log.Error(
                            $"UpdateEmp_PR_Tax {employeeServiceRequestObject.PurposedEmployeeCode} failed to insert. Error: {updateEmpPrTaxResponse}");
                    }
                    else
                    {
                        employeeServiceRequestObject.UpdateEmp_PR_TaxStatus = true;
                        employeeServiceRequestObject.ResponseUpdateEmp_PR_TaxMessage = "Success";
                        Log.Info($"UpdateEmp_PR_Tax {employeeServiceRequestObject.PurposedEmployeeCode} finished successfully");
                    }
                }
            }
            catch (Exception exception)
            {
                // Falls through to the return; steps that finished before the exception keep their
                // flags and messages.
                Log.Error("An error occurred when trying to download a AddEmp_Req.", exception);
            }

            return employeeServiceRequestObject;
        }

        /// <summary>
        /// Returns one more than the company's highest numeric Employee_Code, as a string. For
        /// example, with codes "7", "12" and "A3", MAX is 12 and the result is "13".
        /// </summary>
        private string GetNextEmployeeCode(string companyCode)
        {
            // ISNUMERIC keeps letter codes out of MAX. Codes are cast to numbers before MAX, so
            // "100" is greater than "99". Values that ISNUMERIC accepts but that are not whole
            // numbers, such as "1.5", make the cast throw.
            const string query = "SELECT MAX(CASE WHEN ISNUMERIC(Employee_Code) = 1 THEN CAST([Employee_Code] AS INT) END) FROM [PR_EMPLOYEE_MASTER_1_MC] WHERE Company_Code = @CompanyCode AND ISNUMERIC(Employee_Code) = 1";

            // Dapper opens the closed connection for the query, and the using block disposes of it
            // afterwards.
            using (var db = new SqlConnection(ConnectionString))
            {
                var lastEmployeeCode =
                    db.QuerySingleOrDefault<int?>(query,
                        new { CompanyCode = companyCode });

                // A NULL MAX, from no matching rows or no numeric codes, becomes 0 here, so the
                // first code issued is "1".
                lastEmployeeCode = lastEmployeeCode.GetValueOrDefault() + 1;

                return $"{lastEmployeeCode}";
            }
        }
    }
}
