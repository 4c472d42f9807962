/*
 * Holds the request body for adding an accounts payable invoice: header fields, an optional vendor
 * and purchase order reference, a posting period, and three optional collections of line items,
 * job costs and equipment costs. Each element of those collections is checked by its own validator
 * in this namespace, which looks entities up in Sage 100.
 */
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ap._2.invoices.@add;

public class AddInvoiceActionRequest
{
   public string? invoice_num { get; set; }
   public long? job_id { get; set; }
   public long? phase_id { get; set; }
   public ap_reference? ap_reference { get; set; }
   public string? description { get; set; }
   /// <summary>
   /// Dates are kept as strings and are not parsed or checked by the validators shown.
   /// </summary>
   public string? invoice_date { get; set; }
   public string? due_date { get; set; }
   public string? discount_date { get; set; }
   public decimal? discount { get; set; }
   public Sage100Statuses.ApInvoiceStatus status {get; set;}
   public ApInvoiceType type { get; set; }
   public string? user_def1 {get; set;}
   public string? user_def2 {get; set;}
   public posting_period? posting_period { get; set; }
   public IEnumerable<line_item>? line_items { get; set; }
   public IEnumerable<job_cost>? job_costs { get; set; }
   public IEnumerable<equipment_cost>? equipment_costs { get; set; }
}

public class ap_reference
{
   public string? purchase_order_num { get; set; }
   public long? vendor_id { get; set; }
}

public class posting_period
{
   public int year {get; set;}
   public int period {get; set;}
}

public class line_item
{
   /// <summary>
   /// Whether part_id is set decides which line item rules apply: the part is looked up, or else
   /// description and unit are checked.
   /// </summary>
   public long? part_id {get;set;}
   public string? description {get;set;}
   public string? unit {get;set;}
   public decimal quantity {get;set;}
   public decimal price {get;set;}
   public long account_id {get;set;}
   /// <summary>
   /// Whether subaccount_id is null or set switches between two account checks in the line item
   /// validator.
   /// </summary>
   public long? subaccount_id {get;set;}
}

public class job_cost
{
   public long job_id { get; set; }
   public string? description { get; set; }
   public long? phase_id { get; set; }
   public decimal cost_code { get; set; }
   public int cost_type { get; set; }
   public decimal cost_amount { get; set; }
   public string? notes { get; set; }
}

public class equipment_cost
{
   public string? equipment { get; set; }
   public string? description { get; set; }
   public decimal cost_code { get; set; }
   public int cost_type { get; set; }
   public decimal cost_amount { get; set; }
   public string? notes { get; set; }
}
