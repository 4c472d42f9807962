/*
 * Builds vendor master objects for one company, each with its user-defined fields nested under
 * __custom_objects. The vendor query and the field query both sort by company and vendor.
 * JoinParentAndChildren pairs them on those two keys, which are then removed from each nested
 * field row.
 */
using System.Collections.Generic;
using System.Data;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.vendors
{
    public class VendorsDataReader : SpectrumDataReaderBase
    {
        public VendorsDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger) { }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            // SELECT * returns every vendor master column, so the output follows the view's shape.
            const string vendorsSql = @"SELECT * FROM VN_VENDOR_MASTER_MC WITH (NOLOCK) 
                WHERE Company_Code = @CompanyCode
                ORDER BY Company_Code, Vendor_Code";

            // Entry_type 'VENDOR' picks vendor field prompts from setup rows for this company or
            // for 'ALL'. The CASE checks the text, date and then amount prompt, so Value holds the
            // first matching field as text, with dates in ISO 8601 through style 127. When there
            // is no setup row, the LEFT JOIN leaves Value and Prompt null. User_Def_Sequence
            // orders the fields within a vendor.
            const string customFieldsSql = @"select 
                  uf.Company_Code,  
                  uf.Vendor_Code, 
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
                from VN_VENDOR_USER_DEF_FIELDS_MC uf
                left outer join PA_USER_FIELDS_SETUP_U_MC us on uf.User_Def_Sequence = us.User_Def_Sequence and Entry_type = 'VENDOR' and (us.Company_Code = 'ALL' or uf.Company_Code = us.Company_Code)
                WHERE uf.Company_Code = @CompanyCode
                order by Company_Code, Vendor_Code, User_Def_Sequence
                ";

            var scheaders = QueryToJObjectEnumerable(vendorsSql, new { systemConfigSpectrumCompanyConfig.CompanyCode }, connection);
            var child = QueryToJObjectEnumerable(customFieldsSql, new { systemConfigSpectrumCompanyConfig.CompanyCode }, connection);

            // Match compares Company_Code and Vendor_Code as raw tokens without trimming, so a
            // difference in padding prevents a match.
            var childForJoin = new ChildForJoin()
            {
                Child = child,
                ParentPropertyNameToCreate = "__custom_objects",
                ChildPropertiesToRemove = new string[] { "Company_Code", "Vendor_Code" },
                Match = (p, c) => (JToken.DeepEquals(p["Company_Code"], c["Company_Code"]) &&
                         JToken.DeepEquals(p["Vendor_Code"], c["Vendor_Code"]))

            };

            var consolidated = JoinParentAndChildren(scheaders, childForJoin);

            foreach (var c in consolidated)
                yield return c;


        }
    }
}
