using System.Collections.Generic;
using System.Data;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.contracts.add_many;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.contract_fixed_price
{
    /// <summary>
    /// Provides the company-wide read inherited from SpectrumDataReaderBase and also the
    /// single-contract lookup GetSpectrumObject.
    /// </summary>
    public class ContractFixedPriceDataReader : SpectrumDataReaderBase, IContractDataReader
    {
        public ContractFixedPriceDataReader(SpectrumSystemConfig systemConfig, ILogger logger)
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(
            SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            var contracts = QueryToJObjectEnumerable(HEADER_SQL, new
            {
                CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode
            }, connection);

            var headerCustomFieldsQuery = QueryToJObjectEnumerable(HEADER_CUSTOMFIELDS_SQL, new
            {
                CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode
            }, connection);

            var detailsQuery = QueryToJObjectEnumerable(DETAIL_SQL, new
            {
                CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode
            }, connection);

            return JoinResults(contracts, headerCustomFieldsQuery, detailsQuery);
        }

        public IEnumerable<JToken> GetSpectrumObject(ContractKey key, IDbConnection connection)
        {
            var headerSql = HEADER_SQL.Replace(
                "/*and*/",
                " AND LTRIM(Customer_Code) = LTRIM(@CustomerCode) AND LTRIM(Job_Number) = LTRIM(@JobNumber) ");
            var contracts = QueryToJObjectEnumerable(headerSql, key, connection);

            // Each query uses a different alias for the contract master table (none, c, h), so
            // each replacement qualifies the columns with that query's alias.
            var headerCustomFieldsSql = HEADER_CUSTOMFIELDS_SQL.Replace(
                "/*and*/",
                " AND LTRIM(c.Customer_Code) = LTRIM(@CustomerCode) AND LTRIM(c.Job_Number) = LTRIM(@JobNumber) ");
            var headerCustomFieldsQuery = QueryToJObjectEnumerable(headerCustomFieldsSql, key, connection);

            var detailSql = DETAIL_SQL.Replace(
                "/*and*/",
                " AND LTRIM(h.Customer_Code) = LTRIM(@CustomerCode) AND LTRIM(h.Job_Number) = LTRIM(@JobNumber) ");
            var detailsQuery = QueryToJObjectEnumerable(detailSql, key, connection);

            return JoinResults(contracts, headerCustomFieldsQuery, detailsQuery);
        }

        /// <summary>
        /// Both child sets match a header on Company_Code, Customer_Code and Job_Number after
        /// trimming and ignoring case, so 'abc ' matches 'ABC'. A property missing on both sides
        /// also counts as equal, because both sides become null.
        /// </summary>
        private IEnumerable<JToken> JoinResults(IEnumerable<JObject> header, IEnumerable<JObject> headerCustomFields,
            IEnumerable<JObject> details)
        {
            // Custom field rows go under a new __custom_objects property. The three key columns
            // are listed for removal because the parent row already holds them.
            var contractCustomFields = new ChildForJoin()
            {
                Child = headerCustomFields,
                ParentPropertyNameToCreate = "__custom_objects",
                ChildPropertiesToRemove = new[] { "Company_Code", "Customer_Code", "Job_Number" },
                Match = (p, c) => string.Equals(p["Company_Code"]?.ToString().Trim(), c["Company_Code"]?.ToString().Trim(),
                                   System.StringComparison.InvariantCultureIgnoreCase)
                               && string.Equals(p["Customer_Code"]?.ToString().Trim(),
                                   c["Customer_Code"]?.ToString().Trim(), System.StringComparison.InvariantCultureIgnoreCase)
                               && string.Equals(p["Job_Number"]?.ToString().Trim(), c["Job_Number"]?.ToString().Trim(),
                                   System.StringComparison.InvariantCultureIgnoreCase)
            };

            // Draw request detail rows go under a new Line_Items property, using the same key rule
            // and the same removed columns.
            var contractDetails = new ChildForJoin()
            {
                Child = details,
                ParentPropertyNameToCreate = "Line_Items",
                ChildPropertiesToRemove = new[] { "Company_Code", "Customer_Code", "Job_Number" },
                Match = (p, c) => string.Equals(p["Company_Code"]?.ToString().Trim(), c["Company_Code"]?.ToString().Trim(),
                                   System.StringComparison.InvariantCultureIgnoreCase)
                               && string.Equals(p["Customer_Code"]?.ToString().Trim(),
                                   c["Customer_Code"]?.ToString().Trim(), System.StringComparison.InvariantCultureIgnoreCase)
                               && string.Equals(p["Job_Number"]?.ToString().Trim(), c["Job_Number"]?.ToString().Trim(),
                                   System.StringComparison.InvariantCultureIgnoreCase)
            };

            return JoinParentAndChildren(header, contractDetails, contractCustomFields);
        }

        /// <summary>
        /// Returns every contract master column, ordered by the same three-part key that the child
        /// queries sort by.
        /// </summary>
        private const string HEADER_SQL = @"SELECT * 
            FROM 
                CR_CONTRACT_MASTER_MC WITH (NOLOCK) 
            WHERE 
                Company_Code = @CompanyCode AND 
                Unit_Price_Flag = 'N' /*and*/
            ORDER BY 
                Company_Code, Customer_Code, Job_Number";

        /// <summary>
        /// Returns one row per stored user-defined field value. Each CASE takes the first setup
        /// prompt that is non-empty. A text prompt yields Alpha_Field, a date prompt yields
        /// Date_Field as ISO 8601 text (style 127), and an amount prompt yields Amount_Field as
        /// text. Len of a null prompt is null, so the test fails and the next branch is tried.
        /// Without a matching setup row, Value and Prompt are both null. A setup row applies when
        /// its company is 'ALL' or equals the field's company.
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
	                c.Unit_Price_Flag = 'N' AND
	                c.Company_Code = @CompanyCode /*and*/
                ORDER BY 
	                uf.Company_Code, uf.Customer_Code, uf.Job_Number, uf.User_Def_Sequence";

        /// <summary>
        /// Returns only the detail table's columns, which still include the three key columns that
        /// the Line_Items match needs. The header join is there to apply the company,
        /// Unit_Price_Flag and key filters.
        /// </summary>
        private const string DETAIL_SQL = @"SELECT d.* 
                FROM 
                    CR_CONTRACT_MASTER_MC h WITH (NOLOCK) 
                    JOIN CR_DRAW_REQUEST_DETAIL_MC d WITH(NOLOCK) ON
                       h.Company_Code = d.Company_Code AND
                       h.Customer_Code = d.Customer_Code AND
                       h.Job_Number = d.Job_Number
                   WHERE 
                        h.Company_Code = @CompanyCode AND 
                        h.Unit_Price_Flag = 'N' /*and*/
                   ORDER BY 
                        h.Company_Code, h.Customer_Code, h.Job_Number";
    }
}
