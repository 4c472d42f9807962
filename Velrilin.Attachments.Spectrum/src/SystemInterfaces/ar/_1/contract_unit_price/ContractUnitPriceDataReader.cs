using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.contracts;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.contracts.add_many;
using Velrilin.Attachments.Spectrum.ConfigModels;
using GnetLogger;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.contract_unit_price
{
    public class ContractUnitPriceDataReader : SpectrumDataReaderBase, IContractDataReader
    {
        private const string HEADER_SQL = @"SELECT * 
            FROM 
                CR_CONTRACT_MASTER_MC WITH (NOLOCK) 
            WHERE 
                Company_Code = @CompanyCode AND 
                Unit_Price_Flag = 'Y' /*and*/
            ORDER BY 
                Company_Code, Customer_Code, Job_Number";

        /// <summary>
        /// Value and Prompt come from whichever prompt of the setup row is non-empty, checked alpha
        /// first, then date, then amount. Dates are rendered with CONVERT style 127 (ISO 8601) and
        /// amounts are cast to text. LEN of NULL is NULL, so a field whose LEFT JOIN finds no setup
        /// row (same sequence, entry type CNTR, company or 'ALL') is still returned, with null
        /// Value and Prompt.
        /// </summary>
        private const string HEADER_CUSTOMFIELDS_SQL = @"SELECT 
	                uf.Company_Code, 
	                uf.Customer_Code, 
	                uf.Job_Number,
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
                FROM 
	                CR_CONTRACT_MASTER_MC c WITH (NOLOCK) 
	                JOIN CR_CONTRACT_USR_FLDS_DET_MC uf WITH (NOLOCK) ON
		                c.Company_Code = uf.Company_Code AND
		                c.Customer_Code = uf.Customer_Code AND 
		                c.Job_Number = uf.Job_Number
	                LEFT OUTER JOIN PA_USER_FIELDS_SETUP_U_MC us WITH (NOLOCK) ON 
		                uf.User_Def_Sequence = us.User_Def_Sequence and 
		                Entry_type = 'CNTR' and 
		                (us.Company_Code = 'ALL' or uf.Company_Code = us.Company_Code)
                WHERE 
	                c.Unit_Price_Flag = 'Y' AND
	                c.Company_Code = @CompanyCode /*and*/
                ORDER BY 
	                uf.Company_Code, uf.Customer_Code, uf.Job_Number, uf.User_Def_Sequence";

        /// <summary>
        /// Only detail columns (d.*) are returned; the header join applies the Unit_Price_Flag
        /// filter, so detail rows of contracts without the flag are left out.
        /// </summary>
        private const string DETAIL_SQL =
            @"SELECT d.* 
                FROM 
                    CR_CONTRACT_MASTER_MC h WITH (NOLOCK) 
                    JOIN CR_DRAW_UNIT_PRICE_BILL_MC d WITH(NOLOCK) ON
                       h.Company_Code = d.Company_Code AND
                       h.Customer_Code = d.Customer_Code AND
                       h.Job_Number = d.Job_Number
                   WHERE 
                        h.Company_Code = @CompanyCode AND 
                        h.Unit_Price_Flag = 'Y' /*and*/
                   ORDER BY 
                        h.Company_Code, h.Customer_Code, h.Job_Number";

        public ContractUnitPriceDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {

        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            var dynamicParameters = new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode };
            IEnumerable<JObject> header = QueryToJObjectEnumerable(HEADER_SQL, dynamicParameters, connection);
            IEnumerable<JObject> headerCustomFields = QueryToJObjectEnumerable(HEADER_CUSTOMFIELDS_SQL, dynamicParameters, connection);
            IEnumerable<JObject> details = QueryToJObjectEnumerable(DETAIL_SQL, dynamicParameters, connection);

            return JoinResults(header, headerCustomFields, details);
        }

        public IEnumerable<JToken> GetSpectrumObject(ContractKey key, IDbConnection connection)
        {
            string headerSql = HEADER_SQL.Replace("/*and*/", " AND LTRIM(Customer_Code) = LTRIM(@CustomerCode) AND LTRIM(Job_Number) = LTRIM(@JobNumber) ");
            IEnumerable<JObject> header = QueryToJObjectEnumerable(headerSql, key, connection);
            // Columns are qualified with c. here and h. below because those queries join two
            // tables that both have Customer_Code and Job_Number.
            string headInfoSql = HEADER_CUSTOMFIELDS_SQL.Replace("/*and*/", " AND LTRIM(c.Customer_Code) = LTRIM(@CustomerCode) AND LTRIM(c.Job_Number) = LTRIM(@JobNumber) ");
            IEnumerable<JObject> headerCustomFields = QueryToJObjectEnumerable(headInfoSql, key, connection);
            string detailSql = DETAIL_SQL.Replace("/*and*/", " AND LTRIM(h.Customer_Code) = LTRIM(@CustomerCode) AND LTRIM(h.Job_Number) = LTRIM(@JobNumber) ");
            IEnumerable<JObject> details = QueryToJObjectEnumerable(detailSql, key, connection);

            return JoinResults(header, headerCustomFields, details);
        }

        /// <summary>
        /// A child row goes to the header whose three key values equal its own after trimming and
        /// ignoring case, so 'C01 ' matches 'c01'. Two missing values also match, since
        /// string.Equals(null, null) is true. The key columns are removed from nested items because
        /// the parent already carries them.
        /// </summary>
        private IEnumerable<JToken> JoinResults(IEnumerable<JObject> header, IEnumerable<JObject> headerCustomFields, IEnumerable<JObject> details)
        {
            var child0 = new ChildForJoin()
            {
                Child = headerCustomFields,
                ParentPropertyNameToCreate = "__custom_objects",
                ChildPropertiesToRemove = new string[] { "Company_Code", "Customer_Code", "Job_Number" },
                Match = (p, c) => string.Equals(p["Company_Code"]?.ToString().Trim(), c["Company_Code"]?.ToString().Trim(), StringComparison.InvariantCultureIgnoreCase) &&
                                  string.Equals(p["Customer_Code"]?.ToString().Trim(), c["Customer_Code"]?.ToString().Trim(), StringComparison.InvariantCultureIgnoreCase) &&
                                  string.Equals(p["Job_Number"]?.ToString().Trim(), c["Job_Number"]?.ToString().Trim(), StringComparison.InvariantCultureIgnoreCase)
            };

            var child1 = new ChildForJoin()
            {
                Child = details,
                ParentPropertyNameToCreate = "Line_Items",
                ChildPropertiesToRemove = new string[] { "Company_Code", "Customer_Code", "Job_Number" },
                Match = (p, c) => string.Equals(p["Company_Code"]?.ToString().Trim(), c["Company_Code"]?.ToString().Trim(), StringComparison.InvariantCultureIgnoreCase) &&
                                  string.Equals(p["Customer_Code"]?.ToString().Trim(), c["Customer_Code"]?.ToString().Trim(), StringComparison.InvariantCultureIgnoreCase) &&
                                  string.Equals(p["Job_Number"]?.ToString().Trim(), c["Job_Number"]?.ToString().Trim(), StringComparison.InvariantCultureIgnoreCase)
            };

            // Details fill the first child slot and custom fields the second; the remaining slots
            // are passed as null.
            return JoinParentAndChildren(
                header,
                child1,
                child0,
                null,
                null,
                null
                );
        }
    }
}
