/*
 * Join record linking one Subcontract to one VendorCompliance; the two int fields hold the ids of
 * each side and sit next to the matching navigation properties.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Selrotix.Models
{
	public class SubcontractVendorCompliance
		: ViewpointRecordBase
	{
		[ForeignKey(nameof(SubcontractSdbId))]
		public int SubcontractSdbId;

		[ForeignKey(nameof(VendorComplianceSdbId))]
		public int VendorComplianceSdbId;

		public Subcontract Subcontract { get; set; }

		public VendorCompliance VendorCompliance { get; set; }
	}
}
