/*
 * Read model mapped by the Table attribute onto the JcOriginalEstimatesCostTypesView view and
 * keyed by a long Id; the cost totals are nullable, so a row may carry no value for them.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Selrotix.Models
{
	[Table("JcOriginalEstimatesCostTypesView")]
	public class EstimateGroupedByCostTypeView
	{

		[Key]
		public long Id { get; set; }
		public string JobCode { get; set; }
		public int OrganizationId { get; set; }
		public decimal? JobToDateCost { get; set; }
		public decimal? OrigCost { get; set; }
		public decimal? ApprovedCommitmentChanges { get; set; }
		public int JobCostCategory { get; set; }
	}
}
