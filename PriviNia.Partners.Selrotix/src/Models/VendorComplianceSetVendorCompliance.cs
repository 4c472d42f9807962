/*
 * Join record for the many-to-many link between VendorComplianceSet and VendorCompliance; each row
 * pairs one set id with one compliance id, both plain int fields.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
	public class VendorComplianceSetVendorCompliance
		: ViewpointRecordBase
	{
		[ForeignKey(nameof(VendorComplianceSetSdbId))]
		public int VendorComplianceSetSdbId;

		[ForeignKey(nameof(VendorComplianceSdbId))]
		public int VendorComplianceSdbId;
		public VendorComplianceSet VendorComplianceSet { get; set; }
		public VendorCompliance VendorCompliance { get; set; }
	}
}
