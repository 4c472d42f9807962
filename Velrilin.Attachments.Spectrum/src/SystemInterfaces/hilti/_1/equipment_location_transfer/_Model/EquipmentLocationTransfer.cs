/*
 * Holds one equipment location transfer as it is read from action input JSON and written to
 * ET_HILTI_DATA_MC, with JSON names matching the table's column names.
 */
using Newtonsoft.Json;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.hilti._1.equipment_location_transfer._Model
{
    public class EquipmentLocationTransfer
    {
        [JsonProperty("Company_Code")]
        public string CompanyCode { get; set; }
        /// <summary>
        /// Not read from input JSON; the handler sets it to the identity returned by the insert.
        /// </summary>
        [JsonIgnore]
        public int ID { get; set; }
        [JsonProperty("Destination_Type")]
        public string DestinationType { get; set; }
        [JsonProperty("Equipment_Code")]
        public string EquipmentCode { get; set; }
        /// <summary>
        /// Defaults to empty so the field is an empty string, not null, when the JSON leaves it
        /// out.
        /// </summary>
        [JsonProperty("Transaction_Code")]
        public string TransactionCode { get; set; } = string.Empty;
        [JsonProperty("Yard_Code")]
        public string YardCode { get; set; } = string.Empty;
        [JsonProperty("Job_Company_Code")]
        public string JobCompanyCode { get; set; } = string.Empty;
        [JsonProperty("Job_Number")]
        public string JobNumber { get; set; } = string.Empty;
        [JsonProperty("Phase_Code")]
        public string PhaseCode { get; set; } = string.Empty;
        [JsonProperty("Cost_Type")]
        public string CostType { get; set; } = string.Empty;
        [JsonProperty("Billing_Period")]
        public string BillingPeriod { get; set; } = string.Empty;
        [JsonProperty("Requisition_Date")]
        public string RequisitionDate { get; set; } = string.Empty;
        /// <summary>
        /// Not taken from JSON; the handler derives it from RequisitionDate.
        /// </summary>
        [JsonIgnore]
        public string RequisitionTime { get; set; } = string.Empty;
        [JsonIgnore]
        public string Status { get; set; } = string.Empty;
    }
}
