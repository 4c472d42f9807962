/*
 * Holds one row of the PO_sub_item_d purchase-order item table as PoItemsDataReader reads it, and
 * sets how that row becomes JSON when the reader passes it to JObject.FromObject. Each property
 * has a JsonProperty attribute that repeats its own name, so the JSON keys, the property names and
 * the selected column names are the same. Every string property also carries a MaxLength limit.
 * Every decimal, nullable or not, goes through DecimalConverter. The type holds no logic: data
 * comes in through the reader's query and leaves as a JObject.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;
using System;

namespace Velrilin.Attachments.Foundation.SystemInterface.po.v1._Models
{
    /// <summary>
    /// Properties follow the reader's SELECT list in the same order, except row_unique_id, which is
    /// declared first here. The reader builds its JSON only from these properties, so a new column
    /// reaches the output only when both the query and this class list it, with the same name in
    /// JsonProperty.
    /// </summary>
    public class PoItem
    {
        /// <summary>
        /// One of three int properties, with company_no and po_sub_item_line. None of them carries
        /// MaxLength, which this class gives only to strings.
        /// </summary>
        [JsonProperty("row_unique_id")]
        public int row_unique_id { get; set; }
        /// <summary>
        /// company_no is an int, while company_id further down is a separate string column of up to
        /// 10 characters; neither is derived from the other here.
        /// </summary>
        [JsonProperty("company_no")]
        public int company_no { get; set; }
        [JsonProperty("po_sub_no")]
        [MaxLength(10)]
        public string po_sub_no { get; set; }
        [JsonProperty("po_sub_item_line")]
        public int po_sub_item_line { get; set; }
        [JsonProperty("item_no")]
        [MaxLength(16)]
        public string item_no { get; set; }
        [JsonProperty("description")]
        [MaxLength(30)]
        public string description { get; set; }
        /// <summary>
        /// DecimalConverter is applied to every decimal and decimal? property in this class, so all
        /// quantities, costs, amounts and percents share its JSON handling when the item is
        /// serialized.
        /// </summary>
        [JsonProperty("quantity")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal quantity { get; set; }
        [JsonProperty("purchasing_unit_no")]
        [MaxLength(5)]
        public string purchasing_unit_no { get; set; }
        [JsonProperty("unit_cost")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal unit_cost { get; set; }
        [JsonProperty("extended_cost")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal extended_cost { get; set; }
        /// <summary>
        /// MaxLength(1) marks the single-character fields, such as record_status, distribute_to,
        /// tax_flag, clear_flag and non_inventory_item. This class does not define which letters
        /// they may hold.
        /// </summary>
        [JsonProperty("record_status")]
        [MaxLength(1)]
        public string record_status { get; set; }
        [JsonProperty("row_modified_by")]
        [MaxLength(32)]
        public string row_modified_by { get; set; }
        /// <summary>
        /// row_modified_on is a plain DateTime. clear_date, closed_date, order_completion_date and
        /// backorder_date are DateTime?, so only those can carry no value.
        /// </summary>
        [JsonProperty("row_modified_on")]
        public DateTime row_modified_on { get; set; }
        [JsonProperty("company_id")]
        [MaxLength(10)]
        public string company_id { get; set; }
        [JsonProperty("po_sub_id")]
        [MaxLength(10)]
        public string po_sub_id { get; set; }
        [JsonProperty("item_id")]
        [MaxLength(16)]
        public string item_id { get; set; }
        [JsonProperty("purchasing_unit_id")]
        [MaxLength(10)]
        public string purchasing_unit_id { get; set; }
        /// <summary>
        /// detail_description allows up to 2000 characters, against 30 for description; they are
        /// separate columns.
        /// </summary>
        [JsonProperty("detail_description")]
        [MaxLength(2000)]
        public string detail_description { get; set; }
        [JsonProperty("stocking_unit_no")]
        [MaxLength(5)]
        public string stocking_unit_no { get; set; }
        [JsonProperty("stocking_quantity")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal stocking_quantity { get; set; }
        [JsonProperty("stocking_unit_cost")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal stocking_unit_cost { get; set; }
        [JsonProperty("distribute_to")]
        [MaxLength(1)]
        public string distribute_to { get; set; }
        [JsonProperty("job_no")]
        [MaxLength(10)]
        public string job_no { get; set; }
        [JsonProperty("warehouse_no")]
        [MaxLength(5)]
        public string warehouse_no { get; set; }
        [JsonProperty("tax_flag")]
        [MaxLength(1)]
        public string tax_flag { get; set; }
        [JsonProperty("tax_base")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal tax_base { get; set; }
        [JsonProperty("tax_amount")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal tax_amount { get; set; }
        [JsonProperty("amount")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal amount { get; set; }
        /// <summary>
        /// gl_expense is nullable, as is every decimal from state_tax_percent through
        /// full_gl_expense. All other decimals here, including backorder_qty and the delivery
        /// quantity and cost, are non-nullable.
        /// </summary>
        [JsonProperty("gl_expense")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? gl_expense { get; set; }
        [JsonProperty("phase_no")]
        [MaxLength(10)]
        public string phase_no { get; set; }
        [JsonProperty("cost_code_no")]
        [MaxLength(10)]
        public string cost_code_no { get; set; }
        [JsonProperty("cost_class_no")]
        [MaxLength(5)]
        public string cost_class_no { get; set; }
        [JsonProperty("inventory_receipt_flag")]
        [MaxLength(1)]
        public string inventory_receipt_flag { get; set; }
        [JsonProperty("clear_flag")]
        [MaxLength(1)]
        public string clear_flag { get; set; }
        [JsonProperty("clear_date")]
        public DateTime? clear_date { get; set; }
        [JsonProperty("closed_date")]
        public DateTime? closed_date { get; set; }
        [JsonProperty("order_completion_date")]
        public DateTime? order_completion_date { get; set; }
        [JsonProperty("backorder_qty")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal backorder_qty { get; set; }
        [JsonProperty("backorder_date")]
        public DateTime? backorder_date { get; set; }
        [JsonProperty("cost_class_id")]
        [MaxLength(10)]
        public string cost_class_id { get; set; }
        [JsonProperty("cost_code_id")]
        [MaxLength(10)]
        public string cost_code_id { get; set; }
        [JsonProperty("job_id")]
        [MaxLength(10)]
        public string job_id { get; set; }
        [JsonProperty("phase_id")]
        [MaxLength(10)]
        public string phase_id { get; set; }
        [JsonProperty("stocking_unit_id")]
        [MaxLength(10)]
        public string stocking_unit_id { get; set; }
        [JsonProperty("warehouse_id")]
        [MaxLength(10)]
        public string warehouse_id { get; set; }
        [JsonProperty("equipment_no")]
        [MaxLength(10)]
        public string equipment_no { get; set; }
        [JsonProperty("eq_wo_no")]
        [MaxLength(10)]
        public string eq_wo_no { get; set; }
        [JsonProperty("service_code_no")]
        [MaxLength(10)]
        public string service_code_no { get; set; }
        [JsonProperty("eq_wo_id")]
        [MaxLength(10)]
        public string eq_wo_id { get; set; }
        [JsonProperty("equipment_id")]
        [MaxLength(10)]
        public string equipment_id { get; set; }
        [JsonProperty("service_code_id")]
        [MaxLength(10)]
        public string service_code_id { get; set; }
        [JsonProperty("printable_flag")]
        [MaxLength(1)]
        public string printable_flag { get; set; }
        [JsonProperty("dispatch_no")]
        [MaxLength(10)]
        public string dispatch_no { get; set; }
        [JsonProperty("dispatch_billing")]
        [MaxLength(1)]
        public string dispatch_billing { get; set; }
        [JsonProperty("delivery_unit_no")]
        [MaxLength(5)]
        public string delivery_unit_no { get; set; }
        [JsonProperty("delivery_quantity")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal delivery_quantity { get; set; }
        [JsonProperty("delivery_unit_cost")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal delivery_unit_cost { get; set; }
        [JsonProperty("delivery_unit_id")]
        [MaxLength(10)]
        public string delivery_unit_id { get; set; }
        [JsonProperty("dispatch_id")]
        [MaxLength(10)]
        public string dispatch_id { get; set; }
        [JsonProperty("tax_by_effdate_flag")]
        [MaxLength(1)]
        public string tax_by_effdate_flag { get; set; }
        /// <summary>
        /// Tax figures come in three parallel sets, state, local and other. Each set has a percent,
        /// a taxable limit and an amount, and later a limit-applied value. The class only stores
        /// these figures; nothing here derives one from another.
        /// </summary>
        [JsonProperty("state_tax_percent")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? state_tax_percent { get; set; }
        [JsonProperty("state_taxable_limit")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? state_taxable_limit { get; set; }
        [JsonProperty("state_tax_amount")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? state_tax_amount { get; set; }
        [JsonProperty("local_tax_percent")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? local_tax_percent { get; set; }
        [JsonProperty("local_taxable_limit")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? local_taxable_limit { get; set; }
        [JsonProperty("local_tax_amount")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? local_tax_amount { get; set; }
        [JsonProperty("other_tax_percent")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? other_tax_percent { get; set; }
        [JsonProperty("other_taxable_limit")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? other_taxable_limit { get; set; }
        [JsonProperty("other_tax_amount")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? other_tax_amount { get; set; }
        [JsonProperty("state_limit_applied")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? state_limit_applied { get; set; }
        [JsonProperty("local_limit_applied")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? local_limit_applied { get; set; }
        [JsonProperty("other_limit_applied")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? other_limit_applied { get; set; }
        /// <summary>
        /// The four item_div_level values are nullable decimals rather than strings, so they pass
        /// through DecimalConverter like the amounts.
        /// </summary>
        [JsonProperty("item_div_level_1")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? item_div_level_1 { get; set; }
        [JsonProperty("item_div_level_2")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? item_div_level_2 { get; set; }
        [JsonProperty("item_div_level_3")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? item_div_level_3 { get; set; }
        [JsonProperty("item_div_level_4")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? item_div_level_4 { get; set; }
        [JsonProperty("full_gl_expense")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? full_gl_expense { get; set; }
        /// <summary>
        /// record_guid is a non-nullable Guid with no converter, so Newtonsoft writes it in its
        /// standard string form.
        /// </summary>
        [JsonProperty("record_guid")]
        public Guid record_guid { get; set; }
        [JsonProperty("non_inventory_item")]
        [MaxLength(1)]
        public string non_inventory_item { get; set; }
    }
}
