/*
 * Reads every contract header of one company from CR_CONTRACT_MASTER_MC as JSON, whatever its
 * Unit_Price_Flag, and attaches each header's user-defined field rows. The user field query reads
 * the field table on its own, filtered by company. It derives Value and Prompt from whichever
 * setup prompt is set, checked in the order text, date, amount. JoinParentAndChildren pairs these
 * rows with headers on the three key columns. Unlike the fixed-price reader, there are no detail
 * rows and no single-contract query.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.contracts {

  using System.Collections.Generic;
  using System.Data;
  using ConfigModels;
  using GnetLogger;
  using Newtonsoft.Json.Linq;

  public class ContractsDataReader : SpectrumDataReaderBase {

    public ContractsDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger, null) { }

    protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
    {
      var headers = QueryToJObjectEnumerable("Select * FROM CR_CONTRACT_MASTER_MC WITH (NOLOCK) WHERE Company_Code = @CompanyCode ORDER BY Company_Code, Customer_Code, Job_Number",  new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection);

      // Match uses JToken.DeepEquals, so keys must agree exactly in type, case and padding: a
      // Customer_Code of 'C1 ' does not pair with 'C1'. User field rows whose key has no header
      // row match nothing.
      var childForJoin = new ChildForJoin
      {
        Child = QueryToJObjectEnumerable(@"select 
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
                         from CR_CONTRACT_USR_FLDS_DET_MC uf WITH (NOLOCK) 
                         left outer join PA_USER_FIELDS_SETUP_U_MC us WITH (NOLOCK) on uf.User_Def_Sequence = us.User_Def_Sequence 
                         and Entry_type = 'CNTR' and (us.Company_Code = 'ALL' or uf.Company_Code = us.Company_Code)
                        WHERE uf.Company_Code = @CompanyCode
                         order by uf.Company_Code, uf.Customer_Code, uf.Job_Number, uf.User_Def_Sequence", new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection),
        ParentPropertyNameToCreate = "__custom_objects",
        ChildPropertiesToRemove = new[] { "Company_Code", "Customer_Code", "Job_Number" },
        Match = (p, c) => JToken.DeepEquals(p["Company_Code"], c["Company_Code"]) && JToken.DeepEquals(p["Customer_Code"], c["Customer_Code"]) && JToken.DeepEquals(p["Job_Number"], c["Job_Number"])
      };

      // Both queries sort by company, customer and job in the same order.
      return JoinParentAndChildren(headers, childForJoin);
    }
  }
}
