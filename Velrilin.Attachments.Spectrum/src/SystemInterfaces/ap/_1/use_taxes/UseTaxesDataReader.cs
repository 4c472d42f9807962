/*
 * Reads the use tax master rows for one company and yields each row as a JSON object, with no
 * child joins.
 */
using System.Collections.Generic;
using System.Data;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.use_taxes
{
    public class UseTaxesDataReader : SpectrumDataReaderBase
    {
        public UseTaxesDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger) { }


        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            // Lists nine columns explicitly, id included, so columns added to the view are not
            // returned. Rows are sorted by company and then Use_Tax_Code.
            const string sql = @"SELECT 
	                        Company_Code, 
	                        Use_Tax_Code, 
	                        Use_Tax_Description, 
	                        Tax_Percent, 
	                        Tax_GL_Account, 
	                        Tax_Type, 
	                        Comments, 
	                        Effective_Date, 
	                        id 
                        FROM 
	                        VN_USE_TAX_MASTER_MC WITH (NOLOCK)
                        WHERE 
                            Company_Code = @CompanyCode
                        ORDER BY 
                            Company_Code, 
                            Use_Tax_Code";

            var rows = QueryToJObjectEnumerable(sql, 
                new { systemConfigSpectrumCompanyConfig.CompanyCode }, 
                connection);

            // Because of yield return, the query call runs only when the caller starts
            // enumerating, and each row is passed through unmodified.
            foreach (var r in rows)
                yield return r;
        }
    }

    
}
