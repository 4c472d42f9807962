/*
 * Maps one commitment line item to and from JSON through Newtonsoft.Json, with each property bound
 * to a JSON key spelled exactly like the property name. Most properties are marked to be skipped
 * when null, so a partly filled object serializes only the fields that were set. Commitment,
 * Item_Number, Sent_to_WIP and Time_Stamp are written every time. Amounts, units and percentages
 * are held as strings, so the class does no numeric parsing or rounding and passes the text
 * through unchanged.
 */
using Newtonsoft.Json;
using System;
using Velrilin.Core;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models
{
    public class CommitmentLineItem
    {
		/// <summary>
		/// Commitment has no null-handling setting, so a null value is still written out as an
		/// explicit JSON null.
		/// </summary>
		[JsonProperty("Commitment")]
		public string Commitment { get; set; }
		/// <summary>
		/// Item_Number is a plain int, so it is always serialized and is left at 0 when the
		/// incoming JSON has no such key.
		/// </summary>
		[JsonProperty("Item_Number")]
		public int Item_Number { get; set; }
		[JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
		public string Description { get; set; }
		/// <summary>
		/// This is text, not a number, so a value such as "10" or "10.00" is kept exactly as it was
		/// received.
		/// </summary>
		[JsonProperty("Retainage_Percent", NullValueHandling = NullValueHandling.Ignore)]
		public string Retainage_Percent { get; set; }
		/// <summary>
		/// Because the date is nullable, a missing date stays null and its key is left out on
		/// output, instead of DateTime.MinValue being written.
		/// </summary>
		[JsonProperty("Delivery_Date", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? Delivery_Date { get; set; }
		[JsonProperty("Scope_of_Work", NullValueHandling = NullValueHandling.Ignore)]
		public string Scope_of_Work { get; set; }
		[JsonProperty("Job", NullValueHandling = NullValueHandling.Ignore)]
		public string Job { get; set; }
		[JsonProperty("Extra", NullValueHandling = NullValueHandling.Ignore)]
		public string Extra { get; set; }
		[JsonProperty("Cost_Code", NullValueHandling = NullValueHandling.Ignore)]
		public string Cost_Code { get; set; }
		[JsonProperty("Category", NullValueHandling = NullValueHandling.Ignore)]
		public string Category { get; set; }
		[JsonProperty("Tax_Group", NullValueHandling = NullValueHandling.Ignore)]
		public string Tax_Group { get; set; }
		[JsonProperty("Tax", NullValueHandling = NullValueHandling.Ignore)]
		public string Tax { get; set; }
		[JsonProperty("Units", NullValueHandling = NullValueHandling.Ignore)]
		public string Units { get; set; }
		/// <summary>
		/// Like the other money and unit fields, this is a string, so any arithmetic needs the
		/// caller to parse it first.
		/// </summary>
		[JsonProperty("Unit_Cost", NullValueHandling = NullValueHandling.Ignore)]
		public string Unit_Cost { get; set; }
		[JsonProperty("Unit_Description", NullValueHandling = NullValueHandling.Ignore)]
		public string Unit_Description { get; set; }
		[JsonProperty("Amount", NullValueHandling = NullValueHandling.Ignore)]
		public string Amount { get; set; }
		[JsonProperty("Commitment_CO", NullValueHandling = NullValueHandling.Ignore)]
		public string Commitment_CO { get; set; }
		[JsonProperty("Approved_Commitment_CO_Amount", NullValueHandling = NullValueHandling.Ignore)]
		public string Approved_Commitment_CO_Amount { get; set; }
		[JsonProperty("Approved_Commitment_CO_Tax_Amount", NullValueHandling = NullValueHandling.Ignore)]
		public string Approved_Commitment_CO_Tax_Amount { get; set; }
		[JsonProperty("Approved_Commitment_CO_Units", NullValueHandling = NullValueHandling.Ignore)]
		public string Approved_Commitment_CO_Units { get; set; }
		[JsonProperty("Pending_Commitment_CO_Amount", NullValueHandling = NullValueHandling.Ignore)]
		public string Pending_Commitment_CO_Amount { get; set; }
		[JsonProperty("Pending_Commitment_CO_Tax_Amount", NullValueHandling = NullValueHandling.Ignore)]
		public string Pending_Commitment_CO_Tax_Amount { get; set; }
		[JsonProperty("Pending_Commitment_CO_Units", NullValueHandling = NullValueHandling.Ignore)]
		public string Pending_Commitment_CO_Units { get; set; }
		[JsonProperty("Amount_Invoiced", NullValueHandling = NullValueHandling.Ignore)]
		public string Amount_Invoiced { get; set; }
		[JsonProperty("Units_Invoiced", NullValueHandling = NullValueHandling.Ignore)]
		public string Units_Invoiced { get; set; }
		[JsonProperty("Amount_Being_Retained", NullValueHandling = NullValueHandling.Ignore)]
		public string Amount_Being_Retained { get; set; }
		[JsonProperty("Amount_Paid", NullValueHandling = NullValueHandling.Ignore)]
		public string Amount_Paid { get; set; }
		/// <summary>
		/// Abbreviated keys like this one must match the JSON character for character, so changing
		/// the attribute string stops the value from binding.
		/// </summary>
		[JsonProperty("Apprvd_Commitment_CO_Amt_Cancelled", NullValueHandling = NullValueHandling.Ignore)]
		public string Apprvd_Commitment_CO_Amt_Cancelled { get; set; }
		[JsonProperty("Apprvd_Commitment_CO_Unts_Cancelled", NullValueHandling = NullValueHandling.Ignore)]
		public string Apprvd_Commitment_CO_Unts_Cancelled { get; set; }
		[JsonProperty("Pndng_Commitment_CO_Amt_Cancelled", NullValueHandling = NullValueHandling.Ignore)]
		public string Pndng_Commitment_CO_Amt_Cancelled { get; set; }
		[JsonProperty("Pndng_Commitment_CO_Units_Cancelled", NullValueHandling = NullValueHandling.Ignore)]
		public string Pndng_Commitment_CO_Units_Cancelled { get; set; }
		[JsonProperty("Contract_Amount_Cancelled", NullValueHandling = NullValueHandling.Ignore)]
		public string Contract_Amount_Cancelled { get; set; }
		[JsonProperty("Contract_Units_Cancelled", NullValueHandling = NullValueHandling.Ignore)]
		public string Contract_Units_Cancelled { get; set; }
		/// <summary>
		/// Sent_to_WIP is a non-nullable bool using the default null handling, so it is written as
		/// false when never set, and a JSON null here fails conversion on read.
		/// </summary>
		[JsonProperty("Sent_to_WIP")]
		public bool Sent_to_WIP { get; set; }
		[JsonProperty("CI_Doc_Index", NullValueHandling = NullValueHandling.Ignore)]
		public string CI_Doc_Index { get; set; }
		[JsonProperty("Commitment_CO_Index", NullValueHandling = NullValueHandling.Ignore)]
		public string Commitment_CO_Index { get; set; }
		[JsonProperty("CCOD_Index", NullValueHandling = NullValueHandling.Ignore)]
		public string CCOD_Index { get; set; }
		[JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Ignore)]
		public string Operator_Stamp { get; set; }
		[JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? Date_Stamp { get; set; }
		/// <summary>
		/// This TimeSpan is not nullable, unlike Date_Stamp, so it is never skipped on output and
		/// an unset value is written as "00:00:00". A JSON null is skipped on read, which leaves
		/// the value at zero.
		/// </summary>
		[JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
		public TimeSpan Time_Stamp { get; set; }
		[JsonProperty("Commitment_Item_Notes", NullValueHandling = NullValueHandling.Ignore)]
		public string Commitment_Item_Notes { get; set; }
		[JsonProperty("Commitment_Item_File_Lnks", NullValueHandling = NullValueHandling.Ignore)]
		public string Commitment_Item_File_Lnks { get; set; }
}
	
	
}
