/*
 * Join record linking one Subcontract to one VendorInsurancePolicy through two int id fields;
 * VendorInsurancePolicy points back to it through its SubcontractVendorInsurancePolocies
 * collection.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
	public class SubcontractVendorInsurancePolicy
		: ViewpointRecordBase
	{
		[ForeignKey(nameof(SubcontractSdbId))]
		public int SubcontractSdbId;

		[ForeignKey(nameof(VendorInsurancePolicieSdbId))]
		public int VendorInsurancePolicieSdbId;

		public Subcontract Subcontract { get; set; }

		public VendorInsurancePolicy VendorInsurancePolicy { get; set; }
	}
}
