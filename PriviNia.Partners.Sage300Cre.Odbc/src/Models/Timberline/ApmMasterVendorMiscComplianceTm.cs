/*
 * Holds one miscellaneous-compliance record. It is keyed by a numeric id rather than by Vendor, so
 * nothing in the type stops several records from sharing one Vendor value. Flag-like columns are
 * plain int and read 0 when unset. Dates are nullable, and the date and time stamps are stored
 * apart.
 */
using System;

namespace PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline
{
	public class ApmMasterVendorMiscComplianceTm
	{
		/// <summary>
		/// Marked as key with the attribute's defaults (CanBeNull false, Order 0). As a double it
		/// stores whole-number ids exactly only up to 9,007,199,254,740,992.
		/// </summary>
		[UniqueIdentifier]
		public double Vendor_Misc_Compliance_Id { get; set; }
		public string Vendor { get; set; }
		public int Required { get; set; }
		public int Received { get; set; }
		public string Received_By { get; set; }
		public int Override { get; set; }
		public int Required_On_Job { get; set; }
		public int Req_For_Final_Compliance { get; set; }
		public string Certificate_Number { get; set; }
		public string Misc_Compl_Type { get; set; }
		public string Jurisdiction { get; set; }
		public DateTime? Effective_Date { get; set; }
		public DateTime? Date_Received { get; set; }
		public DateTime? Date_Expired { get; set; }
		public string Description { get; set; }
		public string Operator_Stamp { get; set; }
		public DateTime? Date_Stamp { get; set; }
		public TimeSpan? Time_Stamp { get; set; }
		public string Vendor_Misc_Complnce_Nots { get; set; }
		public string Vndr_Misc_Cmplnc_Fil_Lnks { get; set; }
	}
}
