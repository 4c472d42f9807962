/*
 * Reads meter reading rows for one company from EC_METER_READING_MC without shared locks. It tags
 * each row with a concatenated key over five columns for the cache writer's meter_readings
 * resolver.
 */
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.Extensions;
using GnetLogger;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ec._1.meter_readings
{
    public class MeterReadingsDataReader : SpectrumDataReaderBase
    {
        /// <summary>
        /// Same column order as the ORDER BY. Unlike meter histories, fiscal year and fiscal period
        /// are not part of this key.
        /// </summary>
        private static readonly string[] PrimaryKeyColumns = { "Company_Code", "Batch_ID", "Transaction_Date", "Equipment_Code", "Meter_Number" };

        public MeterReadingsDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
        }

        /// <summary>
        /// This is an iterator, so nothing is queried until enumeration starts, and each row is
        /// yielded as soon as its key is built.
        /// </summary>
        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            const string sql = @"
                  SELECT 
                      * 
                  FROM 
                      EC_METER_READING_MC WITH (NOLOCK) 
                  WHERE 
                      Company_Code = @CompanyCode 
                  ORDER BY 
                      Company_Code, 
                      Batch_ID, 
                      Transaction_Date, 
                      Equipment_Code, 
                      Meter_Number;";

            var spectrumObjects = QueryToJObjectEnumerable(sql, new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection);
            foreach (var obj in spectrumObjects)
            {
                yield return obj.ConcatenatedKeyBuilder(PrimaryKeyColumns);
            }
        }
    }
}
