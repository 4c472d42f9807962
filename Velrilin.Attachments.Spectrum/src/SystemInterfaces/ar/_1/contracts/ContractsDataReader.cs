/*
 * Reads every contract master row of one company from the Spectrum database and attaches each
 * contract's user-defined field values under __custom_objects. Unlike the fixed-price reader, it
 * applies no Unit_Price_Flag filter, offers no single-contract lookup and attaches no line items.
 * The header query and the custom field query run on the same connection and are joined on the
 * three key columns.
 */
using System.Collections.Generic;
using System.Data;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.contracts.add_many;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.contracts
{
    public class ContractsDataReader : SpectrumDataReaderBase
    {
        public ContractsDataReader(SpectrumSystemConfig systemConfig, ILogger logger)
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(
            SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            // Sorted by the contract key, which the custom field query also sorts by.
            var headerSql = @"Select * FROM CR_CONTRACT_MASTER_MC WITH (NOLOCK) WHERE Company_Code = @CompanyCode ORDER BY Company_Code, Customer_Code, Job_Number";
            var queryToJObjectEnumerable = QueryToJObjectEnumerable(headerSql, new
            {
                CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode
            }, connection);

            // Chooses value and caption the same way as the fixed-price custom field query. The
            // rows come straight from the user field table, filtered on its own Company_Code, with
            // no join to the contract master.
            var headerCustomFieldsSql = @"select 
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
                         order by uf.Company_Code, uf.Customer_Code, uf.Job_Number, uf.User_Def_Sequence";
            var headerCustomFieldsQuery = QueryToJObjectEnumerable(headerCustomFieldsSql, new
            {
                CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode
            }, connection);
            
            // JToken.DeepEquals compares the raw JSON values exactly, so keys must match in case
            // and padding. For example, 'ABC ' and 'abc' do not match here, whereas the
            // fixed-price reader trims and ignores case.
            var projectCustomFields = new ChildForJoin()
            {
                Child = headerCustomFieldsQuery,
                ParentPropertyNameToCreate = "__custom_objects",
                ChildPropertiesToRemove = new[] { "Company_Code", "Customer_Code", "Job_Number" },
                Match = (p, c) => JToken.DeepEquals(p["Company_Code"], c["Company_Code"])
                                  && JToken.DeepEquals(p["Customer_Code"], c["Customer_Code"])
                                  && JToken.DeepEquals(p["Job_Number"], c["Job_Number"])
            };

            // The header rows are the parents and the custom field rows are their only child set.
            return JoinParentAndChildren(queryToJObjectEnumerable, projectCustomFields);
        }
    }
}
