/*
 * Record that adds only a Number string to the fields of ViewpointRecordBase.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
	public class VendorInsuranceCoverageSetVendorInsuranceCoverage
		: ViewpointRecordBase
	{
		public string Number { get; set; }
	}
}
