/*
 * Named group of compliance requirements, reached through VendorComplianceSetVendorCompliance join
 * rows, mirroring the collection on VendorCompliance.
 */
using System.Collections.Generic;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
	public class VendorComplianceSet : ViewpointRecordBase
	{
		public string Name { get; set; }
		public string Description { get; set; }
		public string Note { get; set; }
		public ICollection<VendorComplianceSetVendorCompliance> VendorComplianceSetVendorCompliance { get; set; }
	}
}
