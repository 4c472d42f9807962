/*
 * Maps a line of the pmcgln table, linked to its change order by a Guid, and derives two get-only
 * amounts from EstimatedCost. Overhead adds the overhead percentage to the cost, and
 * RequestedChangeAmount adds a rounded profit percentage on top of Overhead.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("pmcgln")]
    public class PrimeChangeDetail
    {
        [Column("_idnum")]
        public Guid? Id { get; set; }
        [Column("_idref")]
        public Guid? ChangeOrderId { get; set; }
        [Column("[recnum]")]
        public int? RecordNum { get; set; }
        [Column("linnum")]
        public int? LineNumber { get; set; }
        [Column("dscrpt")]
        public string Description { get; set; }
        [Column("estamt")]
        public decimal EstimatedCost { get; set; }
        [Column("ovhmrk")]
        public decimal? OverheadPercentageRate { get; set; }
        /// <summary>
        /// Returns the cost including overhead, not the overhead alone, and returns 0 when there is
        /// no rate even if EstimatedCost is set. For example, a cost of 1000 at a rate of 10 gives
        /// 1000 + 100 = 1100.
        /// </summary>
        public decimal Overhead { 
            get 
            {
                if (OverheadPercentageRate.HasValue)
                {
                    return EstimatedCost + (EstimatedCost * (OverheadPercentageRate.Value / 100));
                }

                return 0M;
            } 
        }
        [Column("pftmrk")]
        public decimal? ProfitPercentageRate { get; set; }
        [Column("reqprc")]
        public decimal RequestedChangeAmount {
            get 
            {
                // A zero or negative Overhead, or a null profit rate, yields 0. Math.Round rounds
                // the profit to a whole number with ties going to even, so Overhead 1100 at 7.5
                // gives 82.5, which rounds to 82, for a total of 1182.
                if (Overhead > 0)
                {
                    if (ProfitPercentageRate.HasValue)
                    {
                        return Overhead + (Math.Round(Overhead * (ProfitPercentageRate.Value / 100)));
                    }
                }

                return 0M;
            } 
        }

        [Column("aprprc")]
        public decimal? ApprovedChangeAmount { get; set; }
        [Column("cstcde")]
        public string CostCode { get; set; }
        [Column("csttyp")]
        public int? CostType { get; set; }
        [Column("usrdf1")]
        public string UserDefined1 { get; set; }
        [Column("ntetxt")]
        public string Notes { get; set; }
    }
}
