/*
 * Builds GL account objects for one company by running three queries with the same company code.
 * Each cost center row is nested under its account as CostCenters, and each user defined field row
 * as __custom_objects. MatchFn pairs a child row with its parent on company code and trimmed
 * account number. All three queries sort by Company_Code and GL_Account.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Dapper;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.gl._1.Accounts
{
    public class AccountsDataReader : SpectrumDataReaderBase
    {
        /// <summary>
        /// Returns every column of the master table; each row becomes one parent object.
        /// </summary>
        private const string MAIN_QUERY = @"
            SELECT 
                *
            FROM GL_MASTER_MC WITH (NOLOCK)
            WHERE Company_Code = @CompanyCode
            ORDER BY Company_Code, GL_Account
";

        private const string COSTS_CENTER_QUERY = @"
            SELECT
                *
            FROM GL_MASTER_COST_CENTERS_MC WITH (NOLOCK)
            WHERE Company_Code = @CompanyCode
            ORDER BY Company_Code, GL_Account
";

        /// <summary>
        /// Flattens each user field into one Value and Prompt pair. The first non-empty prompt,
        /// checked in the order text, date, amount, picks the field: dates become ISO 8601 text
        /// (style 127) and amounts are cast to text. With no setup row, the LEFT JOIN gives NULL
        /// prompts, LEN of NULL is not greater than zero, and both columns become NULL. Setup rows
        /// with Company_Code 'ALL' apply to every company, so a field matching both an 'ALL' row
        /// and a company row appears twice.
        /// </summary>
        private const string ACCOUNT_USER_QUERY = @"
            SELECT 
                uf.Company_Code,  
                uf.GL_Account,
                uf.User_Def_Sequence,
                CASE 
                    WHEN LEN(us.Prompt) > 0        THEN uf.Alpha_Field 
                    WHEN LEN(us.Date_Prompt) > 0   THEN CONVERT(VARCHAR, uf.Date_Field, 127) 
                    WHEN LEN(us.Amount_Prompt) > 0 THEN CAST(uf.Amount_Field as varchar) 
                    ELSE NULL 
                END AS [Value],
                CASE 
                    WHEN Len(us.Prompt) > 0        THEN us.Prompt 
                    WHEN Len(us.Date_Prompt) > 0   THEN us.Date_Prompt
                    WHEN Len(us.Amount_Prompt) > 0 THEN us.Amount_Prompt 
                    ELSE NULL 
                END AS Prompt,
                us.Sequence,
                us.Display_Mask
            FROM GL_ACCOUNT_USER_FIELDS_MC uf WITH (NOLOCK)
            LEFT OUTER JOIN PA_USER_FIELDS_SETUP_U_MC us WITH (NOLOCK)
                ON uf.User_Def_Sequence = us.User_Def_Sequence
                AND Entry_type = 'GL'
                AND (us.Company_Code = 'ALL' OR us.Company_Code = uf.Company_Code)
            WHERE uf.Company_Code = @CompanyCode
            ORDER BY Company_Code, GL_Account, User_Def_Sequence
";

        public AccountsDataReader(
            SpectrumSystemConfig systemConfig, 
            GnetLogger.ILogger? logger) 
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(
            SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, 
            IDbConnection connection)
        {
            // The key columns shared by both children, passed to each as ChildPropertiesToRemove.
            var keys = new[] { "Company_Code", "GL_Account" };

            // One parameter object is reused for all three queries; its CompanyCode property binds
            // @CompanyCode.
            var args = new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode };

            var main = QueryToJObjectEnumerable(MAIN_QUERY, args, connection);
            var costCenter = QueryToJObjectEnumerable(COSTS_CENTER_QUERY, args, connection);
            var accountUser = QueryToJObjectEnumerable(ACCOUNT_USER_QUERY, args, connection);

            return JoinParentAndChildren(
                main,
                new ChildForJoin
                {
                    Child = costCenter,
                    ParentPropertyNameToCreate = "CostCenters",
                    ChildPropertiesToRemove = keys,
                    Match = MatchFn
                },
                new ChildForJoin
                {
                    Child = accountUser,
                    ParentPropertyNameToCreate = "__custom_objects",
                    ChildPropertiesToRemove = keys,
                    Match = MatchFn
                }
            );

        }

        /// <summary>
        /// Company codes must match exactly. Account numbers match after trailing spaces are
        /// trimmed, so "1000" pairs with "1000  ".
        /// </summary>
        private bool MatchFn(JObject p, JObject c) =>
            StringOrEmpty(p, "Company_Code") == StringOrEmpty(c, "Company_Code") &&
            StringOrEmpty(p, "GL_Account").TrimEnd() == StringOrEmpty(c, "GL_Account").TrimEnd();

        /// <summary>
        /// A missing property or a null value becomes an empty string. Two rows lacking the same
        /// column therefore compare equal instead of throwing.
        /// </summary>
        private string StringOrEmpty(JToken t, string field) => t[field]?.Value<string>() ?? string.Empty;
    }
}
