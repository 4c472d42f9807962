/*
 * Reads inventory item master rows from IM_ITEM_MASTER_MC as JSON tokens. It returns either every
 * row for a configured company, or the single row for one company and item code over a connection
 * that the base reader opens for that company code.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ic._1.inventory_items
{
    public class InventoryItemsDataReader : SpectrumDataReaderBase
    {
        public InventoryItemsDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            return QueryToJObjectEnumerable("SELECT * FROM IM_ITEM_MASTER_MC WITH (NOLOCK) WHERE Company_Code = @CompanyCode", new
            {
                systemConfigSpectrumCompanyConfig.CompanyCode
            }, connection);
        }

        /// <summary>
        /// Returns the first row that matches both codes, or null when none does. FirstOrDefault
        /// pulls that row before the using block disposes the connection.
        /// </summary>
        public JToken GetSpectrumObjectsFiltered(string companyCode, string itemCode)
        {
            using (var connection = this.GetOpenConnection(companyCode))
            {
                return QueryToJObjectEnumerable("SELECT * FROM IM_ITEM_MASTER_MC WITH (NOLOCK) WHERE Company_Code = @CompanyCode AND Item_Code = @ItemCode", new
                {
                    companyCode,
                    itemCode
                }, connection)
                    .FirstOrDefault();
            }
        }
    }
}
