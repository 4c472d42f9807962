/*
 * Reads one company's processing-date rows from PA_CONTROL_FILE_MC for the gl processing_dates
 * object and returns them as JSON tokens through the base class query helper.
 */
using System.Collections.Generic;
using System.Data;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.SystemInterfaces;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.gl._1.processing_dates
{
    public class ProcessingDatesDataReader : SpectrumDataReaderBase
    {
        public ProcessingDatesDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            // Record_ID is renamed Module_Code because ProcessingDatesKeyResolver keys rows by
            // Company_Code and Module_Code. The IN list keeps only those 17 module records, and
            // NOLOCK reads without shared locks, so uncommitted rows can appear.
            string sql = @"SELECT 
                            Company_Code,
                            Record_ID as 'Module_Code',
                            Description as 'Module_Description',
                            Date_List1 as 'Current_Date',
                            Date_List2 as 'Minimum_Date',
                            Date_List3 as 'Maximum_Date'
                        FROM 
                            PA_CONTROL_FILE_MC with (NOLOCK)
                        WHERE 
                            Company_Code = @CompanyCode AND
                            Record_ID in ('AP','AR','CM','EC','ET','FA','GL','IC','JC','OP','PM','PO','PR','SC','SI','TM','WO')
                        ORDER BY
                            Company_Code, 
                            Record_ID";

            // The company code is passed as the @CompanyCode parameter rather than spliced into
            // the SQL text.
            return QueryToJObjectEnumerable(sql, new
            {
                CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode
            }, connection);
        }
    }
}
