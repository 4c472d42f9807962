namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.contract_fixed_price {
  using System.Collections.Generic;
  using System.Data;
  using ConfigModels;
  using contracts.add_many;
  using GnetLogger;
  using Newtonsoft.Json.Linq;

  public class ContractFixedPriceDataReader: SpectrumDataReaderBase, IContractDataReader
  {
    private const string HEADER_SQL = @"SELECT * 
            FROM 
                CR_CONTRACT_MASTER_MC WITH (NOLOCK) 
            WHERE 
                Company_Code = @CompanyCode AND 
                Unit_Price_Flag = 'N' /*and*/
            ORDER BY 
                Company_Code, Customer_Code, Job_Number";

    /// <summary>
    /// Returns one row per stored user field. Value and Prompt come from whichever setup prompt is
    /// non-empty, checked in the order text, date, amount; for example, a field with only a
    /// Date_Prompt yields its Date_Field in ISO 8601 form (style 127). Without a matching 'CNTR'
    /// setup row, both columns are null. A field matched by both an 'ALL' setup row and a
    /// company-specific one appears once per matching setup row.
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
    /// Only d.* is selected, so detail rows carry the draw request columns, including the key
    /// columns listed later in detailPropsToRemove.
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

    public ContractFixedPriceDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger, null) { }

    protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
    {
      // All three queries bind the same company code and sort by the same key columns.
      var headers = QueryToJObjectEnumerable(HEADER_SQL, new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection);
      var headerCustomFields = QueryToJObjectEnumerable(HEADER_CUSTOMFIELDS_SQL, new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection);
      var details = QueryToJObjectEnumerable(DETAIL_SQL, new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection);

      return JoinResults(headers, headerCustomFields, details);
    }

    public IEnumerable<JToken> GetSpectrumObject(ContractKey key, IDbConnection connection)
    {
      // LTRIM on both sides lets a key with leading spaces match a stored code without them, and
      // the reverse. The key object is passed as the parameter set, and its CompanyCode,
      // CustomerCode and JobNumber property names match the @ parameters.
      var headersSql = HEADER_SQL.Replace("/*and*/", " AND LTRIM(Customer_Code) = LTRIM(@CustomerCode) AND LTRIM(Job_Number) = LTRIM(@JobNumber) ");
      var headers = QueryToJObjectEnumerable(headersSql, key, connection);

      var headerCustomFieldsSql = HEADER_CUSTOMFIELDS_SQL.Replace("/*and*/", " AND LTRIM(c.Customer_Code) = LTRIM(@CustomerCode) AND LTRIM(c.Job_Number) = LTRIM(@JobNumber) ");
      var headerCustomFields = QueryToJObjectEnumerable(headerCustomFieldsSql, key, connection);

      var detailsSql = DETAIL_SQL.Replace("/*and*/", " AND LTRIM(h.Customer_Code) = LTRIM(@CustomerCode) AND LTRIM(h.Job_Number) = LTRIM(@JobNumber) ");
      var details = QueryToJObjectEnumerable(detailsSql, key, connection);

      return JoinResults(headers, headerCustomFields, details);
    }

    private IEnumerable<JToken> JoinResults(IEnumerable<JObject> header, IEnumerable<JObject> headerCustomFields, IEnumerable<JObject> details)
    {
      var headerCustomFieldPropsToRemove = new[] {"Company_Code", "Customer_Code", "Job_Number"};
      // Keys match after trimming and ignoring case, so a header whose Job_Number is '1001 ' pairs
      // with a child row whose Job_Number is '1001'. A key column missing on both sides compares
      // as null to null and counts as equal.
      bool Match(JObject p, JObject c)
      {
        return string.Equals(p["Company_Code"]?.ToString().Trim(), c["Company_Code"]?.ToString().Trim(), System.StringComparison.InvariantCultureIgnoreCase) && 
               string.Equals(p["Customer_Code"]?.ToString().Trim(), c["Customer_Code"]?.ToString().Trim(), System.StringComparison.InvariantCultureIgnoreCase) &&
               string.Equals(p["Job_Number"]?.ToString().Trim(), c["Job_Number"]?.ToString().Trim(), System.StringComparison.InvariantCultureIgnoreCase);
      }

      // User field rows are set to go under the header's __custom_objects property. The three key
      // columns are dropped from each child row because the parent already holds them.
      var headerCustomFieldsJoin =
        new ChildForJoin
        {
          Child = headerCustomFields,
          ParentPropertyNameToCreate = "__custom_objects",
          ChildPropertiesToRemove = headerCustomFieldPropsToRemove,
          Match = Match
        };

      // Detail rows use the same key columns to drop and the same Match, but are placed under
      // Line_Items.
      var detailPropsToRemove = new[] {"Company_Code", "Customer_Code", "Job_Number"};
      var detailJoin =
        new ChildForJoin
        {
          Child = details,
          ParentPropertyNameToCreate = "Line_Items",
          ChildPropertiesToRemove = detailPropsToRemove,
          Match = Match
        };

      // The detail join is passed before the custom-field join.
      var results = JoinParentAndChildren(header, detailJoin, headerCustomFieldsJoin);
      return results;
    }
    
  }
}
