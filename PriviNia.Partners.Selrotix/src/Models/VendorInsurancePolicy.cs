/*
 * Insurance policy held by one vendor. Vendor_Id is required, while the coverage link is optional
 * because InsuranceCoverage_Id is nullable. Subcontracts reach the policy through
 * SubcontractVendorInsurancePolicy join rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
	public class VendorInsurancePolicy : ViewpointRecordBase
	{
		[ForeignKey(nameof(Vendor_Id))]
		public Vendor Vendor { get; set; }
		public int Vendor_Id { get; set; }
		public string PolicyNumber { get; set; }

		[ForeignKey(nameof(InsuranceCoverage_Id))]
		public VendorInsuranceCoverage VendorInsuranceCoverage { get; set; }
		public int? InsuranceCoverage_Id { get; set; }
		public string Provider { get; set; }
		public DateTime? EffectiveDate { get; set; }
		public DateTime? ExpirationDate { get; set; }
		/// <summary>
		/// Stored as its own nullable value; nothing here derives it from ExpirationDate.
		/// </summary>
		public bool? Expired { get; set; }
		public decimal? Amount { get; set; }
		public string Notes { get; set; }
		public ICollection<SubcontractVendorInsurancePolicy> SubcontractVendorInsurancePolocies { get; set; }
	}
}
