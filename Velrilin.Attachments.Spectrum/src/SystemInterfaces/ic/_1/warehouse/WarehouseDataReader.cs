/*
 * Reads one company's warehouse rows from Spectrum and yields each row as a JSON token for the
 * cache writer.
 */
using System.Collections.Generic;
using System.Data;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ic._1.warehouse
{
    public class WarehouseDataReader : SpectrumDataReaderBase
    {
        /// <summary>
        /// Rows come ordered by Company_Code then Warehouse_Code, the same columns used as the
        /// warehouse key; NOLOCK reads without taking shared locks.
        /// </summary>
        private const string QUERY = @"
            SELECT * 
            FROM IM_WAREHOUSE_MASTER_MC WITH (NOLOCK) 
            WHERE Company_Code = @CompanyCode
            ORDER BY Company_Code, Warehouse_Code";

        public WarehouseDataReader(SpectrumSystemConfig systemConfig, ILogger logger)
            : base(systemConfig, logger)
        {
        }

        /// <summary>
        /// Because this is an iterator, nothing is queried until enumeration begins.
        /// </summary>
        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            var rows = QueryToJObjectEnumerable(QUERY, new { systemConfigSpectrumCompanyConfig.CompanyCode }, connection);
            foreach (var row in rows)
                yield return row;
        }
    }
}
