/*
 * Compliance requirement that can belong to many VendorComplianceSet records; the link runs
 * through VendorComplianceSetVendorCompliance rows, held in the property of the same name.
 */
using System.Collections.Generic;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
	public class VendorCompliance : ViewpointRecordBase
	{
		public string Name { get; set; }
		public string Description { get; set; }
		public string Note { get; set; }
		public ICollection<VendorComplianceSetVendorCompliance> VendorComplianceSetVendorCompliance { get; set; }
	}
}
