/*
 * Defines the input that drives a transaction history cache refresh and the key used to match
 * records. The JSON names on the input follow the source column names, while the date range bounds
 * and the deleted-records switch are carried in __-prefixed properties.
 */
using Velrilin.Attachments.Spectrum.Shared.refresh_cache;
using System.Data;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.transaction_history._Model
{
    public class RefreshCacheTransactionHistoryInput : IRefreshCacheInput
    {
        [Newtonsoft.Json.JsonProperty("Company_Code")] public string CompanyCode { get; set; }
        [Newtonsoft.Json.JsonProperty("Job_Number")] public string JobNumber { get; set; }
        [Newtonsoft.Json.JsonProperty("Phase_Code")] public string PhaseCode { get; set; }
        [Newtonsoft.Json.JsonProperty("Cost_Type")] public string CostType { get; set; }
        [Newtonsoft.Json.JsonProperty("__Start_Tran_Date_Text")] public string StartTranDateText { get; set; }
        [Newtonsoft.Json.JsonProperty("__End_Tran_Date_Text")] public string EndTranDateText { get; set; }
        [Newtonsoft.Json.JsonProperty("__EnableRefreshDeletedRecords")] public bool EnableRefreshDeletedRecords { get; set; }

        /// <summary>
        /// Accepts every input unconditionally, without looking at the connection or any property.
        /// </summary>
        public (bool Successful, string MessageCode, string Message) Validate(IDbConnection connection = null)
        {
            return (true, string.Empty, string.Empty);
        }
    }

    public class TransactionHistoryKey : IRefreshCacheKey
    {
        /// <summary>
        /// Holds the concatenated id that GetObjects writes into each row.
        /// </summary>
        public string __Aggregated_Id { get; set; }
    }
}
