/*
 * Builds subcontract header objects for one company, each carrying its user-defined fields under
 * __custom_objects. Headers and field rows come from two queries sorted by company, vendor and
 * subcontract. JoinParentAndChildren pairs them by those three keys and then removes the keys from
 * each nested field row.
 */
using System.Collections.Generic;
using System.Data;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.sc_headers
{
    public class ScHeadersDataReader : SpectrumDataReaderBase
    {
        public ScHeadersDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger) { }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            // The company config object itself is the parameter source for @CompanyCode here,
            // while the field query below uses an anonymous object.
            var scheaders = QueryToJObjectEnumerable(@"SELECT * FROM VN_SUBCONTRACT_MC WITH (NOLOCK) WHERE Company_Code = @CompanyCode ORDER BY Company_Code, Vendor_Code, Subcontract_Number", 
                systemConfigSpectrumCompanyConfig, connection);

            // Uses the same value and prompt selection as the other user-field queries, but with
            // Entry_type 'SUB'. User_Def_Sequence orders the fields within a subcontract.
            var child = QueryToJObjectEnumerable(@"select 
  uf.Company_Code,  
  uf.Vendor_Code,
  uf.Subcontract_Number,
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
from AP_SUBCONTRACT_USER_FIELDS_MC uf WITH (NOLOCK)
left outer join PA_USER_FIELDS_SETUP_U_MC us WITH (NOLOCK) on uf.User_Def_Sequence = us.User_Def_Sequence and Entry_type = 'SUB' and (us.Company_Code = 'ALL' or uf.Company_Code = us.Company_Code)
WHERE uf.Company_Code = @CompanyCode
order by Company_Code, Vendor_Code, uf.Subcontract_Number, User_Def_Sequence
                    ", new { systemConfigSpectrumCompanyConfig.CompanyCode }, connection);


            // Keys are compared as raw tokens without trimming, so "S1 " and "S1" do not match,
            // unlike the trimmed comparison in the invoice base class.
            var childForJoin = new ChildForJoin()
            {
                Child = child,
                ParentPropertyNameToCreate = "__custom_objects",
                ChildPropertiesToRemove = new string[] { "Company_Code", "Vendor_Code", "Subcontract_Number" },
                Match = (p, c) => (JToken.DeepEquals(p["Company_Code"], c["Company_Code"]) &&
                                   JToken.DeepEquals(p["Vendor_Code"], c["Vendor_Code"]) &&
                                   JToken.DeepEquals(p["Subcontract_Number"], c["Subcontract_Number"]))

            };

            // Only one child is passed, so __custom_objects is the only property added to each
            // header.
            var consolidated = JoinParentAndChildren(scheaders, childForJoin);

            foreach (var c in consolidated)
                yield return c;
        }
    }
}
