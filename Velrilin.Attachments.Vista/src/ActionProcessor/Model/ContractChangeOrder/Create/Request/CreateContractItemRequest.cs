/*
 * Request shape for a contract item created together with a change order. Every JSON key is mapped
 * explicitly except TaxGroup, which Json.NET reads and writes under its own name. RetainPCT and
 * InitSubs bind to properties named Retainage and InitializeSubcontractors, so search by the JSON
 * key when tracing payloads. The nullable decimals and StartMonth stay null when their keys are
 * absent.
 */
using Newtonsoft.Json;
using System;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model.ContractChangeOrder.Create.Request
{
    public class CreateContractItemRequest
    {
        [JsonProperty("ContractItem")]
        public string ContractItem { get; set; }

        [JsonProperty("Department")]
        public string Department { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        [JsonProperty("UM")]
        public string Um { get; set; }

        [JsonProperty("RetainPCT")]
        public decimal? Retainage { get; set; }

        [JsonProperty("StartMonth")]
        public DateTime? StartMonth { get; set; }

        [JsonProperty("MarkUpRate")]
        public decimal? MarkUpRate { get; set; }

        [JsonProperty("BillGroup")]
        public string BillGroup { get; set; }

        [JsonProperty("BillDescription")]
        public string BillDescription { get; set; }

        [JsonProperty("BillType")]
        public BillTypeFlag BillType { get; set; }                        

        [JsonProperty("InitSubs")]
        public YNBoolean InitializeSubcontractors { get; set; }

        [JsonProperty("InitAsZero")]
        public YNBoolean InitAsZero { get; set; }

        public int? TaxGroup { get; set; }
    }
}
