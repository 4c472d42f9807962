/*
 * Reads ET_HILTI_DATA_MC rows for one company as JSON objects, ordered by Company_Code and ID.
 * GetSpectrumObjects serves the full-table reads. GetSpectrumObject narrows the same query to a
 * single ID, so one row comes back in the same shape as rows from a full read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.SystemInterfaces.hilti._1.equipment_location_transfer._Model;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.hilti._1.equipment_location_transfer
{
    public class EquipmentLocationTransferDataReader : SpectrumDataReaderBase
    {
        private const string QUERY = @"SELECT * 
            FROM 
                [ET_HILTI_DATA_MC] WITH (NOLOCK) 
            WHERE 
                Company_Code = @CompanyCode
                /*and*/
            ORDER BY 
                Company_Code, ID";

        public EquipmentLocationTransferDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            return QueryToJObjectEnumerable(QUERY, new
            {
                CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode
            }, connection);
        }

        public JToken GetSpectrumObject(string companyCode, int id, IDbConnection connection)
        {
            // Returns null when no row matches.
            var q = QUERY.Replace("/*and*/", " AND ID = @ID ");
            return QueryToJObjectEnumerable(q, new
            {
                CompanyCode = companyCode,
                ID = id
            }, connection).FirstOrDefault();
        }
    }
}
