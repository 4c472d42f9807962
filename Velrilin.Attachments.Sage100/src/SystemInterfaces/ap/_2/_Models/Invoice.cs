/*
 * Describes the JSON body of an accounts payable invoice: Newtonsoft.Json maps each property to
 * the snake_case key in its JsonProperty attribute when the object is written or read back. The
 * nested classes shape the vendor reference, the posting period and three kinds of cost lines.
 * Each kind of cost line sits in its own array on the invoice. Quantities, prices and amounts are
 * carried as strings rather than numbers, so their formatting is left to whoever fills them in.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Velrilin.Attachments.Sage100.Extensions;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ap._2._Models
{
    public class Invoice
    {
        [JsonProperty("invoice_num")]
        public string InvoiceNumber { get; set; }

        [JsonProperty("ap_reference")]
        public ApReferenceModel ApReference { get; set; }

        [JsonProperty("job_id")]
        public long? JobId { get; set; }

        [JsonProperty("phase_id")]
        public long? PhaseId { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// Dates are plain strings, so no date format is checked here; the text the caller sets is
        /// the text that is serialized.
        /// </summary>
        [JsonProperty("invoice_date")]
        public string InvoiceDate { get; set; }

        [JsonProperty("due_date")]
        public string DueDate { get; set; }

        [JsonProperty("discount_date")]
        public string DiscountDate { get; set; }

        [JsonProperty("type")]
        public invoices.add.ApInvoiceType InvoiceType { get; set; }

        [JsonProperty("status")]
        public Sage100Statuses.ApInvoiceStatus InvoiceStatus { get; set; }

        [JsonProperty("posting_period")]
        public PostingPeriodModel PostingPeriod { get; set; }

        [JsonProperty("memo")]
        public string Memo { get; set; }

        /// <summary>
        /// The line collections start as empty lists, so a freshly built invoice serializes them as
        /// empty arrays rather than null unless a caller assigns null.
        /// </summary>
        [JsonProperty("line_items")]
        public IEnumerable<LineItem> LineItems { get; set; } = new List<LineItem>();


        [JsonProperty("job_costs")]
        public IEnumerable<JobCostLine> JobCostLines { get; set; } = new List<JobCostLine>();

        [JsonProperty("equipment_costs")]
        public IEnumerable<EquipmentCostLine> EquipmentCostLines { get; set; } = new List<EquipmentCostLine>();


        /// <summary>
        /// JsonIgnore keeps this out of the JSON in both directions, so the serializer never sets
        /// or writes it.
        /// </summary>
        [JsonIgnore]
        public string APIWarningMessage { get; set; }


        /// <summary>
        /// Defaults to true, so every invoice carries __fail_on_warnings as true unless a caller
        /// clears it.
        /// </summary>
        [JsonProperty("__fail_on_warnings")]
        public bool FailOnWarnings { get; set; } = true;



        public class ApReferenceModel
        {
            [JsonProperty("purchase_order_num")]
            public string PurchaseOrderNumber { get; set; }

            /// <summary>
            /// Nullable, so an unset vendor id stays null instead of becoming zero.
            /// </summary>
            [JsonProperty("vendor_id")]
            public long? VendorId { get; set; }
        }

        public class PostingPeriodModel
        {
            [JsonProperty("period")]
            public int? AccountingPeriod { get; set; }

            [JsonProperty("year")]
            public int? PostingYear { get; set; }
        }


        public class LineItem
        {
            [JsonProperty("part_id")]
            public long? PartId { get; set; }

            [JsonProperty("description")]
            public string Description { get; set; }

            [JsonProperty("unit")]
            public string Unit { get; set; }

            [JsonProperty("quantity")]
            public string Quantity { get; set; }

            [JsonProperty("price")]
            public string UnitPrice { get; set; }

            [JsonProperty("account_id")]
            public long? AccountId { get; set; }

            [JsonProperty("subaccount_id")]
            public long? SubaccountId { get; set; }
        }

        public class JobCostLine
        {
            [JsonProperty("job_id")]
            public long? JobId { get; set; }

            [JsonProperty("description")]
            public string Description { get; set; }

            [JsonProperty("phase_id")]
            public long? PhaseId { get; set; }

            /// <summary>
            /// The cost code is a string here but a long on EquipmentCostLine, so code filling both
            /// kinds of line must convert it differently.
            /// </summary>
            [JsonProperty("cost_code")]
            public string CostCodeId { get; set; }

            [JsonProperty("cost_type")]
            public long? CostTypeId { get; set; }

            [JsonProperty("cost_amount")]
            public string CostAmount { get; set; }
        }

        public class EquipmentCostLine
        {
            [JsonProperty("equipment")]
            public long? EquipmentId { get; set; }

            [JsonProperty("description")]
            public string Description { get; set; }

            [JsonProperty("cost_code")]
            public long? CostCodeId { get; set; }

            [JsonProperty("cost_type")]
            public long? CostTypeId { get; set; }

            [JsonProperty("cost_amount")]
            public string CostAmount { get; set; }


        }
    }
}
