/*
 * Describes a change order as JSON, with Newtonsoft.Json attributes tying each property to a
 * snake_case key. The root object holds the header fields plus four child groups: budget sub
 * change detail lines, attachment lines, routing entries and prime change detail lines. Each group
 * comes as separate add, mod and del lists. Each mod type inherits every field of its add type and
 * adds object_ref, while each del type carries only object_ref. Dates are kept as plain strings.
 */
using Velrilin.Attachments.Sage100.pm._2.Models;
using Newtonsoft.Json;
using System.Collections.Generic;

#nullable disable
namespace Velrilin.Attachments.Sage100.pm._2.Models
{
    public class ChangeOrder
    {
        /// <summary>
        /// This is nullable, so a missing or null changeorder_id key leaves null rather than 0.
        /// </summary>
        [JsonProperty("changeorder_id")]
        public int? ChangeOrderId { get; set; }

        [JsonProperty("change_order_number")]
        public string ChangeOrderNumber { get; set; }

        /// <summary>
        /// The date stays as the raw JSON text, and the other date strings work the same way;
        /// nothing here parses them or checks their format.
        /// </summary>
        [JsonProperty("change_order_date")]
        public string ChangeOrderDate { get; set; }

        /// <summary>
        /// This is not nullable, so a missing job_ref key leaves 0 and a JSON null makes
        /// deserialization fail; phase_ref behaves the same way.
        /// </summary>
        [JsonProperty("job_ref")]
        public int JobRef { get; set; }

        [JsonProperty("phase_ref")]
        public int PhaseRef { get; set; }

        [JsonProperty("desc")]
        public string Desc { get; set; }

        [JsonProperty("reason")]
        public string Reason { get; set; }

        [JsonProperty("user_defined_1")]
        public string UserDefined1 { get; set; }

        [JsonProperty("user_defined_2")]
        public string UserDefined2 { get; set; }

        [JsonProperty("purchase_order_number")]
        public string PurchaseOrderNumber { get; set; }

        [JsonProperty("submitted_date")]
        public string SubmittedDate { get; set; }

        [JsonProperty("approved_date")]
        public string ApprovedDate { get; set; }

        [JsonProperty("invoice_date")]
        public string InvoiceDate { get; set; }

        [JsonProperty("delay_requested_days")]
        public int? DelayRequestedDays { get; set; }

        [JsonProperty("delay_approved_days")]
        public int? DelayApprovedDays { get; set; }

        [JsonProperty("change_order_type_ref")]
        public int? ChangeOrderTypeRef { get; set; }

        [JsonProperty("prime_change_status")]
        public int? PrimeChangeStatus { get; set; }

        [JsonProperty("submit_to")]
        public string SubmitTo { get; set; }

        [JsonProperty("employee_ref")]
        public int? EmployeeRef { get; set; }

        [JsonProperty("scope")]
        public string Scope { get; set; }

        /// <summary>
        /// These flag-like fields are nullable integers rather than booleans, so a missing key
        /// stays null instead of becoming 0.
        /// </summary>
        [JsonProperty("in_hotlist")]
        public int? InHotList { get; set; }

        [JsonProperty("lock_edit")]
        public int? LockEdit { get; set; }

        [JsonProperty("is_upgrade_order")]
        public int? IsUpgradeOrder { get; set; }

        [JsonProperty("memo")]
        public string Memo { get; set; }


        /// <summary>
        /// Each child list stays null, not empty, when its key is absent, so code that reads these
        /// lists has to handle null.
        /// </summary>
        [JsonProperty("budget_sub_change_detail_add")]
        public List<BudgetSubChangeDetailAdd> BudgetSubChangeDetailAdd { get; set; }

        [JsonProperty("budget_sub_change_detail_mod")]
        public List<BudgetSubChangeDetailMod> BudgetSubChangeDetailMod { get; set; }

        [JsonProperty("budget_sub_change_detail_del")]
        public List<BudgetSubChangeDetailDel> BudgetSubChangeDetailDel { get; set; }

        [JsonProperty("change_order_attachment_line_add")]
        public List<ChangeOrderAttachmentLineAdd> ChangeOrderAttachmentLineAdd { get; set; }

        [JsonProperty("change_order_attachment_line_mod")]
        public List<ChangeOrderAttachmentLineMod> ChangeOrderAttachmentLineMod { get; set; }

        [JsonProperty("change_order_attachment_line_del")]
        public List<ChangeOrderAttachmentLineDel> ChangeOrderAttachmentLineDel { get; set; }


        [JsonProperty("change_order_routing_add")]
        public List<ChangeOrderRoutingAdd> ChangeOrderRoutingAdd { get; set; }

        [JsonProperty("change_order_routing_mod")]
        public List<ChangeOrderRoutingMod> ChangeOrderRoutingMod { get; set; }

        [JsonProperty("change_order_routing_del")]
        public List<ChangeOrderRoutingDel> ChangeOrderRoutingDel { get; set; }


        [JsonProperty("prime_change_detail_add")]
        public List<PrimeChangeDetailAdd> PrimeChangeDetailAdd { get; set; }

        [JsonProperty("prime_change_detail_mod")]
        public List<PrimeChangeDetailMod> PrimeChangeDetailMod { get; set; }

        [JsonProperty("prime_change_detail_del")]
        public List<PrimeChangeDetailDel> PrimeChangeDetailDel { get; set; }
    }

    public class BudgetSubChangeDetailAdd
    {
        /// <summary>
        /// Here the JSON key is description, while the root type uses desc for its Desc property.
        /// </summary>
        [JsonProperty("description")]
        public string Desc { get; set; }

        [JsonProperty("hours")]
        public int? Hours { get; set; }

        [JsonProperty("units")]
        public int? Units { get; set; }

        [JsonProperty("amount")]
        public decimal? Amount { get; set; }

        /// <summary>
        /// Several keys differ from the property names: vendor fills VendorRef, order_number fills
        /// SubcontractOrderNumber, date fills ApprovedDate and user_defined fills UserDefined1.
        /// </summary>
        [JsonProperty("vendor")]
        public int? VendorRef { get; set; }

        [JsonProperty("subcontract")]
        public int? SubcontractRef { get; set; }

        [JsonProperty("subcontract_line")]
        public int? SubcontractLine { get; set; }

        [JsonProperty("order_number")]
        public string SubcontractOrderNumber { get; set; }

        [JsonProperty("status")]
        public int? Status { get; set; }

        [JsonProperty("date")]
        public string ApprovedDate { get; set; }

        [JsonProperty("cost_code")]
        public string CostCodeRef { get; set; }

        /// <summary>
        /// Unlike the other numbers in this type, cost_type is a plain int, so leaving it out
        /// yields 0.
        /// </summary>
        [JsonProperty("cost_type")]
        public int CostTypeRef { get; set; }

        [JsonProperty("user_defined")]
        public string UserDefined1 { get; set; }

        [JsonProperty("memo")]
        public string Memo { get; set; }
    }

    /// <summary>
    /// A mod entry carries every add field plus object_ref, because it inherits them all.
    /// </summary>
    public class BudgetSubChangeDetailMod : BudgetSubChangeDetailAdd
    {
        /// <summary>
        /// A missing object_ref deserializes as 0 because the property is not nullable.
        /// </summary>
        [JsonProperty("object_ref")]
        public int Object_Ref { get; set; }
    }

    /// <summary>
    /// Delete entries carry only object_ref and none of the detail fields.
    /// </summary>
    public class BudgetSubChangeDetailDel
    {
        [JsonProperty("object_ref")]
        public int Object_Ref { get; set; }
    }


    public class ChangeOrderAttachmentLineAdd
    {
        /// <summary>
        /// The path text is kept exactly as given, and nothing here checks it.
        /// </summary>
        [JsonProperty("filepath")]
        public string FilePath { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }
    }

    public class ChangeOrderAttachmentLineMod : ChangeOrderAttachmentLineAdd
    {
        [JsonProperty("object_ref")]
        public int Object_Ref { get; set; }
    }

    public class ChangeOrderAttachmentLineDel
    {
        [JsonProperty("object_ref")]
        public int Object_Ref { get; set; }
    }


    public class ChangeOrderRoutingAdd
    {
        [JsonProperty("routed_to")]
        public string RoutedTo { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("date_sent")]
        public string DateSent { get; set; }

        /// <summary>
        /// The key date_needed fills DateNeededBy.
        /// </summary>
        [JsonProperty("date_needed")]
        public string DateNeededBy { get; set; }

        [JsonProperty("date_returned")]
        public string DateReturned { get; set; }

        [JsonProperty("notes")]
        public string Notes { get; set; }
    }

    /// <summary>
    /// This follows the same pattern as the other mod types: every routing field plus object_ref.
    /// </summary>
    public class ChangeOrderRoutingMod : ChangeOrderRoutingAdd
    {
        [JsonProperty("object_ref")]
        public int Object_Ref { get; set; }
    }

    public class ChangeOrderRoutingDel
    {
        [JsonProperty("object_ref")]
        public int Object_Ref { get; set; }
    }


    public class PrimeChangeDetailAdd
    {
        [JsonProperty("desc")]
        public string Desc { get; set; }

        [JsonProperty("estimated_amount")]
        public decimal? EstimatedAmount { get; set; }

        /// <summary>
        /// Overhead and profit rates are integers, so a rate such as 7.5 can't be held here, unlike
        /// the decimal amounts.
        /// </summary>
        [JsonProperty("overhead_rate")]
        public int? OverheadRate { get; set; }

        [JsonProperty("profit_rate")]
        public int? ProfitRate { get; set; }

        /// <summary>
        /// The key request_amount fills RequestedAmount.
        /// </summary>
        [JsonProperty("request_amount")]
        public decimal? RequestedAmount { get; set; }

        [JsonProperty("approved_amount")]
        public decimal? ApprovedAmount { get; set; }

        [JsonProperty("cost_code")]
        public string CostCodeRef { get; set; }

        /// <summary>
        /// cost_type is again a non-nullable int, so it falls back to 0 when absent.
        /// </summary>
        [JsonProperty("cost_type")]
        public int CostTypeRef { get; set; }

        /// <summary>
        /// user_defined fills UserDefined1 here as well.
        /// </summary>
        [JsonProperty("user_defined")]
        public string UserDefined1 { get; set; }

        [JsonProperty("memo")]
        public string Memo { get; set; }
    }

    public class PrimeChangeDetailMod : PrimeChangeDetailAdd
    {
        [JsonProperty("object_ref")]
        public int Object_Ref { get; set; }
    }

    public class PrimeChangeDetailDel
    {
        [JsonProperty("object_ref")]
        public int Object_Ref { get; set; }
    }
}
