/*
 * Reads the union master rows of one Spectrum company and nests each union's fringe and deduction
 * rows under it as JSON objects. GetSpectrumObjects works on a connection handed to it, while
 * GetSingleUnion opens and disposes its own connection for one company. Both run the same three
 * company-filtered queries and pass the results to JoinParentAndChildren with two ChildForJoin
 * descriptors from BuildChildForJoin. Those descriptors attach children under Fringes_List and
 * Deductions_List, pairing them with a union by company code and trimmed union code.
 */
using Velrilin.Attachments.Spectrum.ConfigModels;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System;
using GnetLogger;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.Unions
{
    /// <summary>
    /// Because it implements IUnionDataReader, it can be injected wherever that interface is
    /// required, such as the constructor of UpsertUnionsActionHandler.
    /// </summary>
    public class UnionsDataReader : SpectrumDataReaderBase, IUnionDataReader
    {
        private const string unionsSQL = @"SELECT 
                    [Company_Code] [Company_Code],
                    [Union_Code] [Union_Code],
                    [Union_Name] [Union_Name],
                    [Craft_Description] [Craft_Description],
                    [Work_Class_Description] [Work_Class_Description],
                    [Vacation_Rate_1] [Vacation_Rate_1],
                    [Dues_Deduct_Rate_1] [Dues_Deduct_Rate_1],
                    [Description1] [Description1],
                    [Description2] [Description2],
                    [Description3] [Description3],
                    [Description4] [Description4],
                    [Description5] [Description5],
                    [Description6] [Description6],
                    [Description7] [Description7],
                    [Description8] [Description8],
                    [Fringe_Rate1] [Fringe_Rate1],
                    [Fringe_Rate2] [Fringe_Rate2],
                    [Fringe_Rate3] [Fringe_Rate3],
                    [Fringe_Rate4] [Fringe_Rate4],
                    [Fringe_Rate5] [Fringe_Rate5],
                    [Fringe_Rate6] [Fringe_Rate6],
                    [Fringe_Rate7] [Fringe_Rate7],
                    [Fringe_Rate8] [Fringe_Rate8],
                    [Regular_Hourly_Rate_List1] [Regular_Hourly_Rate_List1],
                    [Regular_Hourly_Rate_List2] [Regular_Hourly_Rate_List2],
                    [Regular_Hourly_Rate_List3] [Regular_Hourly_Rate_List3],
                    [Regular_Hourly_Rate_List4] [Regular_Hourly_Rate_List4],
                    [Regular_Hourly_Rate_List5] [Regular_Hourly_Rate_List5],
                    [Regular_Hourly_Rate_List6] [Regular_Hourly_Rate_List6],
                    [Regular_Hourly_Rate_List7] [Regular_Hourly_Rate_List7],
                    [Regular_Hourly_Rate_List8] [Regular_Hourly_Rate_List8],
                    [Regular_Hourly_Rate_List9] [Regular_Hourly_Rate_List9],
                    [OT_Hourly_Rate_List1] [OT_Hourly_Rate_List1],
                    [OT_Hourly_Rate_List2] [OT_Hourly_Rate_List2],
                    [OT_Hourly_Rate_List3] [OT_Hourly_Rate_List3],
                    [OT_Hourly_Rate_List4] [OT_Hourly_Rate_List4],
                    [OT_Hourly_Rate_List5] [OT_Hourly_Rate_List5],
                    [OT_Hourly_Rate_List6] [OT_Hourly_Rate_List6],
                    [OT_Hourly_Rate_List7] [OT_Hourly_Rate_List7],
                    [OT_Hourly_Rate_List8] [OT_Hourly_Rate_List8],
                    [OT_Hourly_Rate_List9] [OT_Hourly_Rate_List9],
                    [Double_Time_Hourly_Rate1] [Double_Time_Hourly_Rate1],
                    [Double_Time_Hourly_Rate2] [Double_Time_Hourly_Rate2],
                    [Double_Time_Hourly_Rate3] [Double_Time_Hourly_Rate3],
                    [Double_Time_Hourly_Rate4] [Double_Time_Hourly_Rate4],
                    [Double_Time_Hourly_Rate5] [Double_Time_Hourly_Rate5],
                    [Double_Time_Hourly_Rate6] [Double_Time_Hourly_Rate6],
                    [Double_Time_Hourly_Rate7] [Double_Time_Hourly_Rate7],
                    [Double_Time_Hourly_Rate8] [Double_Time_Hourly_Rate8],
                    [Double_Time_Hourly_Rate9] [Double_Time_Hourly_Rate9],
                    [Rate_Level_Description_List1] [Rate_Level_Description_List1],
                    [Rate_Level_Description_List2] [Rate_Level_Description_List2],
                    [Rate_Level_Description_List3] [Rate_Level_Description_List3],
                    [Rate_Level_Description_List4] [Rate_Level_Description_List4],
                    [Rate_Level_Description_List5] [Rate_Level_Description_List5],
                    [Rate_Level_Description_List6] [Rate_Level_Description_List6],
                    [Rate_Level_Description_List7] [Rate_Level_Description_List7],
                    [Rate_Level_Description_List8] [Rate_Level_Description_List8],
                    [Rate_Level_Description_List9] [Rate_Level_Description_List9],
                    [Fringe_Payable_GL1] [Fringe_Payable_GL1],
                    [Fringe_Payable_GL2] [Fringe_Payable_GL2],
                    [Fringe_Payable_GL3] [Fringe_Payable_GL3],
                    [Fringe_Payable_GL4] [Fringe_Payable_GL4],
                    [Fringe_Payable_GL5] [Fringe_Payable_GL5],
                    [Fringe_Payable_GL6] [Fringe_Payable_GL6],
                    [Fringe_Payable_GL7] [Fringe_Payable_GL7],
                    [Fringe_Payable_GL8] [Fringe_Payable_GL8],
                    [Fringe_Expense_GL] [Fringe_Expense_GL],
                    [Base_Type1] [Base_Type1],
                    [Base_Type2] [Base_Type2],
                    [Base_Type3] [Base_Type3],
                    [Base_Type4] [Base_Type4],
                    [Base_Type5] [Base_Type5],
                    [Base_Type6] [Base_Type6],
                    [Base_Type7] [Base_Type7],
                    [Base_Type8] [Base_Type8],
                    [Vacation_Deduct_Code_List1] [Vacation_Deduct_Code_List1],
                    [Vacation_Deduct_Code_List2] [Vacation_Deduct_Code_List2],
                    [Dues_Vol_Deduct_Code1] [Dues_Vol_Deduct_Code1],
                    [Dues_Vol_Deduct_Code2] [Dues_Vol_Deduct_Code2],
                    [Vacation_Rate_2] [Vacation_Rate_2],
                    [Dues_Deduct_Rate_2] [Dues_Deduct_Rate_2],
                    [Calculation_Method_Flag1] [Calculation_Method_Flag1],
                    [Calculation_Method_Flag2] [Calculation_Method_Flag2],
                    [Calculation_Method_Flag3] [Calculation_Method_Flag3],
                    [Calculation_Method_Flag4] [Calculation_Method_Flag4],
                    [Include_In_Gross_Flag_List1] [Include_In_Gross_Flag_List1],
                    [Include_In_Gross_Flag_List2] [Include_In_Gross_Flag_List2],
                    [Include_In_Gross_Flag_List3] [Include_In_Gross_Flag_List3],
                    [Include_In_Gross_Flag_List4] [Include_In_Gross_Flag_List4],
                    [Vacation_Description_List1] [Vacation_Description_List1],
                    [Vacation_Description_List2] [Vacation_Description_List2],
                    [Dues_Description1] [Dues_Description1],
                    [Dues_Description2] [Dues_Description2],
                    [Bill_Code_List1] [Bill_Code_List1],
                    [Bill_Code_List2] [Bill_Code_List2],
                    [Bill_Code_List3] [Bill_Code_List3],
                    [Bill_Code_List4] [Bill_Code_List4],
                    [Bill_Code_List5] [Bill_Code_List5],
                    [Bill_Code_List6] [Bill_Code_List6],
                    [Bill_Code_List7] [Bill_Code_List7],
                    [Bill_Code_List8] [Bill_Code_List8],
                    [Bill_Code_List9] [Bill_Code_List9],
                    [Deduct_Formula_Code_List1] [Deduct_Formula_Code_List1],
                    [Deduct_Formula_Code_List2] [Deduct_Formula_Code_List2],
                    [Deduct_Formula_Code_List3] [Deduct_Formula_Code_List3],
                    [Deduct_Formula_Code_List4] [Deduct_Formula_Code_List4],
                    [Fringe_Formula_Code_List1] [Fringe_Formula_Code_List1],
                    [Fringe_Formula_Code_List2] [Fringe_Formula_Code_List2],
                    [Fringe_Formula_Code_List3] [Fringe_Formula_Code_List3],
                    [Fringe_Formula_Code_List4] [Fringe_Formula_Code_List4],
                    [Fringe_Formula_Code_List5] [Fringe_Formula_Code_List5],
                    [Fringe_Formula_Code_List6] [Fringe_Formula_Code_List6],
                    [Fringe_Formula_Code_List7] [Fringe_Formula_Code_List7],
                    [Fringe_Formula_Code_List8] [Fringe_Formula_Code_List8],
                    [Deduct_Variable_2_List1] [Deduct_Variable_2_List1],
                    [Deduct_Variable_2_List2] [Deduct_Variable_2_List2],
                    [Deduct_Variable_2_List3] [Deduct_Variable_2_List3],
                    [Deduct_Variable_2_List4] [Deduct_Variable_2_List4],
                    [Deduct_Variable_3_List1] [Deduct_Variable_3_List1],
                    [Deduct_Variable_3_List2] [Deduct_Variable_3_List2],
                    [Deduct_Variable_3_List3] [Deduct_Variable_3_List3],
                    [Deduct_Variable_3_List4] [Deduct_Variable_3_List4],
                    [Fringe_Variable_2_List1] [Fringe_Variable_2_List1],
                    [Fringe_Variable_2_List2] [Fringe_Variable_2_List2],
                    [Fringe_Variable_2_List3] [Fringe_Variable_2_List3],
                    [Fringe_Variable_2_List4] [Fringe_Variable_2_List4],
                    [Fringe_Variable_2_List5] [Fringe_Variable_2_List5],
                    [Fringe_Variable_2_List6] [Fringe_Variable_2_List6],
                    [Fringe_Variable_2_List7] [Fringe_Variable_2_List7],
                    [Fringe_Variable_2_List8] [Fringe_Variable_2_List8],
                    [Fringe_Variable_3_List1] [Fringe_Variable_3_List1],
                    [Fringe_Variable_3_List2] [Fringe_Variable_3_List2],
                    [Fringe_Variable_3_List3] [Fringe_Variable_3_List3],
                    [Fringe_Variable_3_List4] [Fringe_Variable_3_List4],
                    [Fringe_Variable_3_List5] [Fringe_Variable_3_List5],
                    [Fringe_Variable_3_List6] [Fringe_Variable_3_List6],
                    [Fringe_Variable_3_List7] [Fringe_Variable_3_List7],
                    [Fringe_Variable_3_List8] [Fringe_Variable_3_List8],
                    [Status] [Status],
                    [Craft_Code] [Craft_Code],
                    [RPP_Number] [RPP_Number]
                 FROM 
                    [PR_UNION_MASTER_1_MC] WITH (NOLOCK) 
                WHERE 
                    Company_Code = @CompanyCode
                ORDER BY 
                    Company_Code, Union_Code";

        /// <summary>
        /// Child rows are filtered by company only, never by union, and SELECT * carries every
        /// column of the table into the child JSON. The Match delegate in BuildChildForJoin is what
        /// ties each row to a union.
        /// </summary>
        private const string fringesSQL = "SELECT * FROM PR_FRINGES_MC WITH (NOLOCK) WHERE Company_Code = @CompanyCode ORDER BY Company_Code, Union_Code";
        /// <summary>
        /// Same shape as the fringe query, and sorted by the same two keys as the union query.
        /// </summary>
        private const string deductionsSQL = "SELECT * FROM PR_DEDUCTIONS_MC WITH (NOLOCK) WHERE Company_Code = @CompanyCode ORDER BY Company_Code, Union_Code";

        public UnionsDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
        }

        /// <summary>
        /// Produces one JSON object per union of the configured company, each with Fringes_List and
        /// Deductions_List added. The caller owns the connection, and this method neither opens nor
        /// disposes it.
        /// </summary>
        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            // The local function captures the company code and the connection, so all three
            // queries run with the same parameter object and connection.
            IEnumerable<JObject> RunQuery(string sql) => QueryToJObjectEnumerable(sql, new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection);

            // The union, fringe and deduction queries run one after another on the same
            // connection, in that order.
            var queriedUnions = RunQuery(unionsSQL);
            var queriedFringes = RunQuery(fringesSQL);
            var queriedDeductions = RunQuery(deductionsSQL);

            // The union rows are the parents, and each descriptor names the property to create and
            // how to match child rows to a parent.
            return JoinParentAndChildren(queriedUnions, BuildChildForJoin("Fringes_List", queriedFringes), BuildChildForJoin("Deductions_List", queriedDeductions));
        }

        /// <summary>
        /// Returns the requested union with its children, or null when no union row matches,
        /// because FirstOrDefault yields the default of JObject on an empty sequence. CompanyCode
        /// chooses both the connection string and the filter value.
        /// </summary>
        public JObject GetSingleUnion(string CompanyCode, string UnionCode)
        {
            // The company code chooses which configured company's connection string is used.
            var companyConfig = GetSpectrumCompanyConfig(CompanyCode);

            using (var connection = new SqlConnection(companyConfig.ConnectionString))
            {
                // The same object, carrying both CompanyCode and UnionCode, is passed to all three
                // queries, although only the union query refers to @UnionCode.
                IEnumerable<JObject> RunQuery(string sql) => QueryToJObjectEnumerable(sql, new { CompanyCode = CompanyCode, UnionCode = UnionCode }, connection);
                // This method creates its own connection, so it opens it here before any query
                // runs.
                connection.Open();
                // For example, the WHERE clause Company_Code = @CompanyCode becomes Company_Code =
                // @CompanyCode AND Union_Code = @UnionCode, which limits the parent rows to the
                // one requested union.
                var querySingleUnionSql = unionsSQL.Replace("Company_Code = @CompanyCode", "Company_Code = @CompanyCode AND Union_Code = @UnionCode");

                var queriedUnions = RunQuery(querySingleUnionSql);
                // Fringes and deductions are still read for the whole company. Only the rows that
                // Match pairs with the single union row can end up attached to it.
                var queriedFringes = RunQuery(fringesSQL);
                var queriedDeductions = RunQuery(deductionsSQL);

                // FirstOrDefault runs inside the using block, so any deferred reading finishes
                // before the connection is disposed.
                return JoinParentAndChildren(queriedUnions, BuildChildForJoin("Fringes_List", queriedFringes), BuildChildForJoin("Deductions_List", queriedDeductions)).FirstOrDefault();
            }
        }

        /// <summary>
        /// Builds a join descriptor that puts the given rows under a parent property named
        /// childName. It lists Company_Code and Union_Code as the child properties to remove, since
        /// those two keys already sit on the parent.
        /// </summary>
        private ChildForJoin BuildChildForJoin(string childName, IEnumerable<JObject> records)
        {
            // Company_Code must be deeply equal as a raw token, padding included. Union_Code is
            // compared after ToString and Trim on both sides, so a parent value "U10  " matches a
            // child value "U10". A missing Union_Code on both sides gives null on both, and null
            // matches null.
            return new ChildForJoin
            {
                Child = records,
                ParentPropertyNameToCreate = childName,
                ChildPropertiesToRemove = new[]
                    { "Company_Code", "Union_Code" },
                Match = (p, c) =>
                    // deep equality is used to safely cover nulls
                    JToken.DeepEquals(p["Company_Code"], c["Company_Code"])
                    && JToken.DeepEquals(p["Union_Code"]?.ToString().Trim(), c["Union_Code"]?.ToString().Trim())
            };
        }
    }
}
