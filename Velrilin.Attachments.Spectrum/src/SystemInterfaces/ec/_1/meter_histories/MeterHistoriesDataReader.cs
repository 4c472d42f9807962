/*
 * Reads meter history rows for one company from EC_METER_HISTORY_MC and tags each with a
 * concatenated key built from seven key columns. The cache writer's meter_histories resolver uses
 * that key as its natural key. MeterHistoryKey is the key shape the add handler returns to
 * identify a newly added history row.
 */
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.Extensions;
using GnetLogger;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ec._1.meter_histories
{
    public class MeterHistoriesDataReader : SpectrumDataReaderBase
    {
        /// <summary>
        /// Keep this identical to the add handler's copy, so a row added through the handler and
        /// the same row read here build their key from the same columns in the same order. The
        /// order also matches the ORDER BY.
        /// </summary>
        private static readonly string[] PrimaryKeyColumns = { "Company_Code", "Equipment_Code", "Meter_Number", "Fiscal_Year", "Fiscal_Period", "Transaction_Date", "Batch_ID" };

        public MeterHistoriesDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
        }

        /// <summary>
        /// This is an iterator, so the query runs only once the caller starts enumerating, and each
        /// row is yielded after its key is built. NOLOCK reads without shared locks, so rows from
        /// uncommitted transactions can appear.
        /// </summary>
        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            const string sql = @"SELECT 
                            *
                        FROM 
                            EC_METER_HISTORY_MC with (NOLOCK)
                        WHERE 
                            Company_Code = @CompanyCode
                        ORDER BY
                            Company_Code, 
                            Equipment_Code,
                            Meter_Number,
                            Fiscal_Year,
                            Fiscal_Period,
                            Transaction_Date,
                            Batch_ID";

            var spectrumObjects = QueryToJObjectEnumerable(sql, new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection);
            foreach (var obj in spectrumObjects)
            {
                yield return obj.ConcatenatedKeyBuilder(PrimaryKeyColumns);
            }
        }
    }

    public class MeterHistoryKey
    {
        [JsonProperty("Company_Code")]
        public string CompanyCode { get; set; }
        [JsonProperty("Equipment_Code")]
        public string EquipmentCode { get; set; }
        [JsonProperty("Meter_Number")]
        public string MeterNumber { get; set; }
        [JsonProperty("Fiscal_Year")]
        public string FiscalYear { get; set; }
        [JsonProperty("Fiscal_Period")]
        public string FiscalPeriod { get; set; }
        [JsonProperty("Transaction_Date")]
        public string TransactionDate { get; set; }
        [JsonProperty("Batch_ID")]
        public string BatchId { get; set; }
        [JsonProperty("__concatenatedKey")]
        public string ConcatenatedKey { get; set; }

        /// <summary>
        /// Copies each key field from the row. Value&lt;string&gt; returns null for an absent
        /// property instead of throwing, and the JsonProperty names make the key serialize with the
        /// source column names.
        /// </summary>
        public MeterHistoryKey(JObject obj)
        {
            CompanyCode = obj.Value<string>("Company_Code");
            EquipmentCode = obj.Value<string>("Equipment_Code");
            MeterNumber = obj.Value<string>("Meter_Number");
            FiscalYear = obj.Value<string>("Fiscal_Year");
            FiscalPeriod = obj.Value<string>("Fiscal_Period");
            TransactionDate = obj.Value<string>("Transaction_Date");
            BatchId = obj.Value<string>("Batch_ID");
            ConcatenatedKey = obj.Value<string>("__concatenatedKey");
        }
    }
}
