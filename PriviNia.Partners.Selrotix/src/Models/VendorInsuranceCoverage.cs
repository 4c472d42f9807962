/*
 * Insurance coverage record whose link to a VendorInsuranceCoverageSet is optional, because its
 * SdbId is nullable.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
	public class VendorInsuranceCoverage : ViewpointRecordBase
	{
		public int Group { get; set; }
		public string VendorInsuranceCoverageSetNumber { get; set; }

		[ForeignKey(nameof(VendorInsuranceCoverageSetSdbId))]
		public VendorInsuranceCoverageSet VendorInsuranceCoverageSet { get; set; }
		public int? VendorInsuranceCoverageSetSdbId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string Number { get; set; }

		/// <summary>
		/// Reads every udInsuranceSet row with no filter. InsuranceSetId and InsuranceSetName map
		/// to Number and Name, while Co keeps its own column name.
		/// </summary>
		public static string QueryString()
		{
			return $@"SELECT Co, InsuranceSetId Number, InsuranceSetName Name FROM udInsuranceSet ";
		}
	}
}
