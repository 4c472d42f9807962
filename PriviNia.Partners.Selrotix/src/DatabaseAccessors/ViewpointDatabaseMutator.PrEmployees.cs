/*
 * Builds column-to-value maps for writing employee rows to bPREH and runs count queries that check
 * an employee against the company, state, country, GL company, SSN and equipment company tables.
 * Each map method returns a new dictionary keyed by column name, and each delegate reads one value
 * from a PrEmployee, so a caller can apply the same map to many employees. Each validator opens
 * its own connection through GetOpenConnection, runs one or two scalar queries with (nolock)
 * reads, and turns the count into a bool. The validators share no state and need no call order.
 */
using Dapper;
using Dapper.Contrib;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.SqlClient;
using System.Linq;
using PriviNia.Partners.Selrotix.Models;
namespace PriviNia.Partners.Selrotix.DatabaseAccessors
{
    public partial class ViewpointDatabaseMutator
    {
        #region PREH - Employees
        /// <summary>
        /// Insert map with the PRCo and Employee key columns plus payroll fields. BirthDate goes
        /// through Convert.ToString while HireDate and TermDate pass the raw value. ActiveYN turns
        /// IsActive into "Y" or "N", so true gives "Y".
        /// </summary>
        public Dictionary<string, Func<PrEmployee, object>> GetPrEmployeeParametersForInsert(SqlTransaction transaction)
        {
            return new Dictionary<string, Func<PrEmployee, object>>
            {
                { "PRCo", c => c.Company},
                { "LastName", c => c.LastName},
                { "SortName", c => c.SortName},
                { "Employee", c => c.EmployeeCode},
                { "Address", c => c.Address},
                { "Address2", c=> c.Address2},
                { "BirthDate", c => Convert.ToString(c.DateBirthed)},
                { "CellPhone", c=> c.CellPhone},
                { "City", c => c.City},
                { "Country", c => c.Country},
                { "FirstName", c=> c.FirstName},
                { "HireDate", c => c.DateHired},
                { "MidName", c => c.MidName},
                { "Notes", c => c.EmployeeNotes},
                { "Phone", c=> c.Phone},
                { "Race", c => c.Race},
                { "Sex", c => c.Sex},
                { "PRGroup", c => c.PayrollGroup},
                { "PRDept", c=> c.PayrollDepartment},
                { "State", c => c.State},
                { "TermDate", c => c.DateTerminated},
                { "Suffix", c => c.Suffix},
                { "Zip", c => c.Zip},
                { "Craft", c=> c.Craft},
                { "Crew", c => c.Crew},
                { "Job", c => c.Job},
                { "JCCo", c=> c.JCCo},
                { "InsCode", c => c.InsCode},
                { "UnempState", c => c.UnempState},
                { "InsState", c => c.InsState},
                { "EarnCode", c => c.EarnCode},
                { "SalaryAmt", c => c.SalaryAmt},
                { "JCFixedRate", c => c.JCFixedRate},
                { "EMFixedRate", c=> c.EMFixedRate},
                { "YTDSUI", c => c.YTDSUI},
                { "DirDeposit", c => c.DirDeposit},
                { "ActiveYN", c=> c.IsActive ? "Y" : "N"},
                { "DefaultPaySeq", c => c.DefaultPaySeq},
                { "CSAllocMethod", c => c.CSAllocMethod},
                { "NonResAlienYN", c=> c.NonResAlienYN},
                { "CPPQPPExempt", c => c.CPPQPPExempt},
                { "EIExempt", c => c.EIExempt},
                { "PPIPExempt", c=> c.PPIPExempt},
                { "UpdatePRAEYN", c => c.UpdatePRAEYN},
                { "UseUnempState", c => c.UseUnempState},
                { "ArrearsActiveYN", c=> c.ArrearsActiveYN},
                { "SMFixedRate", c => c.SMFixedRate},
                { "WeeklyHours", c => c.WeeklyHours},
                { "ETPPostedYN", c=> c.ETPPostedYN},
                { "ExemptHealthContribution", c => c.ExemptHealthContribution},
                { "AlwaysCalcQPIP", c => c.AlwaysCalcQPIP},
                { "PrintInFrench", c=> c.PrintInFrench},
                { "UseState", c => c.UseState},
                { "UseIns", c=> c.UseIns},
                { "OTOpt", c => c.OTOpt},
                { "PensionYN", c => c.PensionYN},
                { "PostToAll", c => c.PostToAll},
                { "CertYN", c => c.CertYN},
                { "AuditYN", c => c.AuditYN},
                { "SSN", c => c.SSN}
            };
        }
        #endregion

        #region PREH - Employees
        /// <summary>
        /// Update map that finds the row by KeyID, not by PRCo and Employee. It lists only name,
        /// address, phone and hire date columns, so columns such as SortName, SSN or ActiveYN are
        /// absent from this map.
        /// </summary>
        public Dictionary<string, Func<PrEmployee, object>> GetPrEmployeeParametersForUpdate(SqlTransaction transaction)
        {
            return new Dictionary<string, Func<PrEmployee, object>>
            {
                { "KeyID", c => c.KeyId},
                { "LastName", c => c.LastName},
                { "Address", c => c.Address},
                { "Address2", c=> c.Address2},
                { "CellPhone", c=> c.CellPhone},
                { "City", c=> c.City},
                { "Country", c=> c.Country},
                { "FirstName", c=> c.FirstName},
                { "HireDate", c=> c.DateHired},
                { "MidName", c=> c.MidName},
                { "Phone", c=> c.Phone},
                { "State", c=> c.State},
                { "Suffix", c=> c.Suffix},
                { "Zip", c=> c.Zip},
            };
        }
        #endregion

        #region Validating Employee
        public bool ValidatePrEmployeeCompanyExists(PrEmployee prEmployee)
        {
            using (var conn = GetOpenConnection())
            {
                // A count(*) scalar is read as a nullable long, so the comparison below is false
                // when the result is null.
                var countResult = conn.ExecuteScalar<long?>(
                @"select count(*) from dbo.bPRCO c (nolock) where c.PRCo =@company", new { company = prEmployee.Company });

                // Only a count of exactly one passes; zero rows, or a company code matching more
                // than one bPRCO row, return false.
                if (countResult == 1)
                {
                    return true;
                }
            }
            return false;
        }

        public bool ValidatePrEmployeeExists(PrEmployee prEmployee)
        {
            using (var conn = GetOpenConnection())
            {
                var countResult = conn.ExecuteScalar<long?>(
                @"select count(*) from dbo.bPREH c (nolock) where c.PRCo =@company and c.Employee=@employeeCode",
                new { company = prEmployee.Company, employeeCode = prEmployee.EmployeeCode });

                // True means no employee with this company and employee code exists yet, so the
                // code is free. Any existing row returns false.
                if (countResult == 0)
                {
                    return true;
                }
            }
            return false;
        }

        public bool ValidatePrEmployeeSortName(PrEmployee prEmployee, bool validateUniqueness = true)
        {
            // Char.IsUpper is false for digits, spaces and punctuation, so "SMITH" passes the case
            // check while "Smith" or "SMITH2" fail. An empty sort name passes, because All is true
            // on an empty sequence.
            var sortName = prEmployee.SortName;
            var maxLength = 11;
            var sepChar = "~";
            // The 11-character prefix is only taken when the sort name contains '~' and is longer
            // than 11. For example "SMITHJOHN~1234" becomes "SMITHJOHN~1", and the prefix is what
            // gets checked when the uniqueness query is skipped.
            var lastNameLengthTrim = sortName.Contains(sepChar) && sortName.Length>maxLength ? sortName.Substring(0,maxLength) : sortName;

            // Stays 0 when the uniqueness query is skipped; that branch returns before this value
            // is read.
            long? countResult = 0;
            if (validateUniqueness)
            {
                using (var conn = GetOpenConnection())
                {
                    // The query matches the full sort name, not the trimmed prefix, within the
                    // employee's company only.
                    countResult = conn.ExecuteScalar<long?>(
                    @"select count(*) from dbo.bPREH c (nolock) where c.PRCo =@company and c.SortName=@sortName",
                    new { sortName, company = prEmployee.Company });

                }
            }
            // Without the uniqueness check the trimmed value is checked. With it, the sort name
            // fails when another employee in the company has it, and else the whole sort name is
            // checked. Either way, a checked value passes only when every character is upper case.
            if (!validateUniqueness)
            {
                return lastNameLengthTrim.All(Char.IsUpper);
            }
            return countResult == 0 && sortName.All(Char.IsUpper);
        }

        public bool ValidatePrEmployeeStateAndCountry(PrEmployee prEmployee)
        {
            using (var conn = GetOpenConnection())
            {
                // Country = NULL matches no rows in SQL, so a null Country gives 0 here and the
                // method returns false.
                var countryResult = conn.ExecuteScalar<long?>(
                @"select count(*) from dbo.bHQCountry c (nolock) where c.Country = @country", new { country = prEmployee.Country });

                // bHQCO is not filtered by company, so each HQ company whose country, or
                // DefaultCountry when @country is null, has this state adds a row. For this reason
                // the count is tested with >= 1 rather than == 1.
                var stateResult = conn.ExecuteScalar<long?>(
                @"select count(*) from dbo.bHQCO c (nolock) join dbo.bHQST s (nolock) on isnull(@country, c.DefaultCountry) = s.Country and s.State=@state",
                new { country = prEmployee.Country, state = prEmployee.State });

                // Both checks must pass: exactly one country row and at least one matching state.
                if (countryResult == 1 && stateResult >= 1)
                {
                    return true;
                }
            }
            return false;
        }

        public bool ValidatePrEmployeeGLAccount(PrEmployee prEmployee)
        {
            using (var conn = GetOpenConnection())
            {
                // Checks GLCo, not Company, so it depends on the employee's GL company being set.
                var glAcctResult = conn.ExecuteScalar<long?>(
                @"select count(*) from dbo.bGLCO (nolock) where GLCo = @glCo", new { glCo = prEmployee.GLCo });

                // A GL company matched by zero rows or by more than one row fails.
                if (glAcctResult == 1)
                {
                    return true;
                }
            }
            return false;
        }

        public bool ValidatePrEmployeeSSN(PrEmployee prEmployee)
        {
            using (var conn = GetOpenConnection())
            {
                // With group by, a search that matches no employee returns no rows at all rather
                // than a count of 0. ExecuteScalar then gives null. The join fixes one HQCo, so at
                // most one group comes back.
                var ssnResult = conn.ExecuteScalar<long?>(
                @"select count(*) from dbo.bPREH a (nolock) JOIN dbo.bHQCO c (NOLOCK) ON c.HQCo =a.PRCo where c.HQCo=@company and a.SSN=@SSN group by c.DefaultCountry",
                new { company = prEmployee.Company, SSN = prEmployee.SSN });

                // Null means no employee in this company already has the SSN, so it is free. Any
                // returned count, even from a single match, leads to false.
                if (ssnResult == null)
                {
                    return true;
                }
            }
            return false;
        }

        public bool ValidatePrEmployeeEquipmentManagementCompany(PrEmployee prEmployee)
        {
            using (var conn = GetOpenConnection())
            {
                // This query uses the EMCO and HQCO names without the b prefix used by the other
                // queries, and it reads without nolock.
                var result = conn.ExecuteScalar<long?>(
                @"select count(*) from dbo.EMCO join dbo.HQCO on HQCO.HQCo = EMCO.EMCo where EMCO.EMCo = @company", 
                new { company = prEmployee.Company });

                // Passes only when the company has no EMCO row joined to HQCO. A company that is
                // set up as an equipment company returns false.
                if (result == 0)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
