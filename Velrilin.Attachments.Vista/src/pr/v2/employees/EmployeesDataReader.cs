using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using PriviNia.Core.SystemInterface;
using GnetLogger;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.pr.v2.employees
{
    public class EmployeesDataReader : DataReaderBase
    {
        public EmployeesDataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
            : base(systemConfig, logger)
        { }

        #region Queries
        private const string PREH_QUERY = @"SELECT *
            FROM 
                PREH WITH(NOLOCK) 
            /*where*/ 
            ORDER BY 
                PRCo, 
                Employee";

        /// <summary>
        /// Deposit rows are reached through PREH so that filters written against PREH columns work
        /// in both queries. Rows are ordered by company, employee, then Seq.
        /// </summary>
        private const string PRDD_QUERY = @"SELECT PRDD.*
            FROM 
                PREH WITH(NOLOCK) 
                JOIN PRDD WITH(NOLOCK) ON
                    PREH.PRCo = PRDD.PRCo AND
                    PREH.Employee = PRDD.Employee
            /*where*/ 
            ORDER BY 
                PREH.PRCo, 
                PREH.Employee, 
                PRDD.Seq";
        #endregion Queries

        #region GetAllObjects
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                // Both max-KeyID reads run once per company and are not filtered by company.
                // Capping each query at the KeyID read first keeps rows inserted during the read
                // out of this pass.
                foreach (var prCo in companyConfigSquashed.Companies)
                {
                    // Might be empty.
                    var maxKeyID = conn.QueryMaxKeyIdFromView("PREH", Logger);
                    // No PREH max means the view is empty, and yield break ends the whole
                    // enumeration, so later companies in the list are not read either.
                    if (!maxKeyID.HasValue)
                    {
                        yield break;
                    }
                    var maxKeyIDDirectDeposit = conn.QueryMaxKeyIdFromView("PRDD", Logger);

                    IEnumerable<JObject> employees;
                    IEnumerable<JObject> additionalDirDep;
                    try
                    {
                        employees = GetEmployees(
                                PREH_QUERY.Replace("/*where*/",
                                            @" WHERE PRCo = @PRCo AND KeyID <= @MaxKeyID "),
                                new Dictionary<string, object>()
                                {
                                    { "@PRCo", prCo },
                                    { "@MaxKeyID", maxKeyID.Value },
                                },
                                conn);
                        additionalDirDep = GetAdditionalDirDep(
                                PRDD_QUERY.Replace("/*where*/",
                                            @" WHERE PREH.PRCo = @PRCo AND PRDD.KeyID <= @MaxKeyID "),
                                new Dictionary<string, object>()
                                {
                                    { "@PRCo", prCo },
                                    { "@MaxKeyID", maxKeyIDDirectDeposit ?? 0 },
                                },
                                conn);
                    }
                    catch (Exception ex)
                    {
                        // The error is logged here and then rethrown unchanged to the caller.
                        Logger.Error(ex);
                        throw;
                    }

                    // Both result sets come from the same company filter, so the join only has to
                    // match within one company.
                    var joinedEmployees = JoinParentAndChildren(employees, additionalDirDep);
                    foreach (var employee in joinedEmployees)
                    {
                        yield return employee;
                    }
                }
            }
        }
        #endregion GetAllObjects

        #region GetIndividual
        public JObject GetEmployee(long keyID)
        {
            using (var conn = GetOpenConnection())
            {
                IEnumerable<JObject> joinedEmployees;
                try
                {
                    // Both queries select from PREH, so the same PREH.KeyID filter picks the
                    // employee row and, through the join, that employee's deposit rows.
                    var whereClause = " WHERE PREH.KeyID = @KeyID ";
                    var whereClauseParams = new Dictionary<string, object>()
                    {
                        { "@KeyID", keyID },
                    };
                    var preh = GetEmployees(PREH_QUERY.Replace("/*where*/", whereClause),
                            whereClauseParams, conn);
                    var additionalDirDep = GetAdditionalDirDep(PRDD_QUERY.Replace("/*where*/", whereClause),
                            whereClauseParams, conn);
                    joinedEmployees = JoinParentAndChildren(preh, additionalDirDep);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                    throw;
                }
                // Returns null when no employee has this KeyID.
                return joinedEmployees.FirstOrDefault();
            }
        }

        public JObject GetEmployee(int prCo, int employee)
        {
            using (var conn = GetOpenConnection())
            {
                IEnumerable<JObject> joinedEmployees;
                try
                {
                    // Looks up by the natural key of company plus employee number. Both queries
                    // share the parameter dictionary.
                    var whereClause = " WHERE PREH.PRCo = @PRCo AND PREH.Employee = @Employee ";
                    var whereClauseParams = new Dictionary<string, object>()
                    {
                        { "@PRCo", prCo },
                        { "@Employee", employee },
                    };
                    var preh = GetEmployees(PREH_QUERY.Replace("/*where*/", whereClause),
                            whereClauseParams, conn);
                    var additionalDirDep = GetAdditionalDirDep(PRDD_QUERY.Replace("/*where*/", whereClause),
                            whereClauseParams, conn);
                    joinedEmployees = JoinParentAndChildren(preh, additionalDirDep);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                    throw;
                }
                // Returns null when the company and employee pair has no PREH row.
                return joinedEmployees.FirstOrDefault();
            }
        }
        #endregion GetIndividual

        #region Database Functions
        private static IEnumerable<JObject> GetEmployees(string query, Dictionary<string, object> parameters, SqlConnection conn)
        {
            // These seven properties are passed as properties to add when the query does not
            // select them, each with the value "N".
            var customFields = new List<JProperty>()
            {
                new JProperty("SeparationRedundancyRetirement", "N"),
                new JProperty("EmailW2YN", "N"),
                new JProperty("Email1095CYN", "N"),
                new JProperty("EmailT4YN", "N"),
                new JProperty("EmailPAYGSumYN", "N"),
                new JProperty("StatusIndianYN", "N"),
                new JProperty("PRUpdateAPVMYN", "N"),
            };

            // Maps column names to the operation applied to that property. Every entry here is
            // TrimTrailingWhiteSpace.
            var customFieldSettings = new Dictionary<string, Func<JProperty, JProperty>>()
            {
                { "Class", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "CAProgramAccount", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "WOTaxState", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "WOLocalCode", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "Equipment", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "Country", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "BankAcct", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "OccupCat", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "Crew", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "Job", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "InsCode", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "TaxState", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "UnempState", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "InsState", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "LocalCode", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "Craft", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "PRDept", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "State", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "SortName", JPropertyExtensions.TrimTrailingWhiteSpace },
            };

            return conn.QueryForJObjectWithCustomFields(query, parameters,
                propertiesToAddIfNotSelected: customFields,
                propertyOperations: customFieldSettings);
        }

        private static IEnumerable<JObject> GetAdditionalDirDep(string query, Dictionary<string, object> parameters, SqlConnection conn)
        {
            // Deposit rows get no extra properties, no per-column operations, and no exclusions.
            return conn.QueryForJObjectWithCustomFields(query, parameters,
                propertiesToExclude: null);
        }
        #endregion Database Functions

        #region Join
        private IEnumerable<JObject> JoinParentAndChildren(
            IEnumerable<JObject> employees,
            IEnumerable<JObject> additionalDirDep)
        {
            var additionalDirectDeposits = new ChildForJoin()
            {
                ParentPropertyNameToCreate = "AdditionalDirectDeposits",
                Child = additionalDirDep,
                Match = (p, c) => JToken.DeepEquals(p["PRCo"], c["PRCo"]) && JToken.DeepEquals(p["Employee"], c["Employee"]),
                ChildPropertiesToRemove = new List<string>() {
                                            "PRCo", "Employee" },
            };

            return base.JoinParentAndChildren(employees, additionalDirectDeposits, null, null, null, null);
        }
        #endregion Join

        public static string Get_PREH_SqlStringWhereNaturalEqual()
        {
            return PREH_QUERY.Replace("/*where*/", " WHERE PRCo = @PRCo AND Employee = @Employee ");
        }
    }
}
