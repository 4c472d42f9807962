/*
 * Reads the department list for one company from GL_DEPARTMENT_MC. It returns only the company
 * code, department code and description, sorted by both codes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Dapper;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.gl._1.departments
{
    public class DepartmentsDataReader : SpectrumDataReaderBase
    {
        public DepartmentsDataReader(
            SpectrumSystemConfig systemConfig, 
            GnetLogger.ILogger? logger) 
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<Newtonsoft.Json.Linq.JToken> GetSpectrumObjects(
            SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, 
            IDbConnection connection)
        {
            // The columns are named explicitly, unlike the SELECT * readers, so columns added to
            // the table later do not reach the output objects.
            var query = @"SELECT 
                            Company_Code,
                            Department_Code,
                            Description
                        FROM 
                            GL_DEPARTMENT_MC with (NOLOCK)
                        WHERE 
                            Company_Code = @CompanyCode
                        ORDER BY
                            Company_Code, 
                            Department_Code";

            return QueryToJObjectEnumerable(query, new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode}, connection);
        }
    }
}
