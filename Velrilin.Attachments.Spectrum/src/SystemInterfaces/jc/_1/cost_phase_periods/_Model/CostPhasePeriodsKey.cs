/*
 * Holds the six text fields that together identify one cost phase period row when fresh rows are
 * compared with cached keys.
 */
using Velrilin.Attachments.Spectrum.Shared.refresh_cache;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.cost_phase_periods._Model
{

    public class CostPhasePeriodsKey : IRefreshCacheKey
    {
        public string? COMPANY_CODE { get; set; }

        public string? JOB_NUMBER { get; set; }

        public string? PHASE_CODE { get; set; }

        public string? COST_TYPE { get; set; }

        public string? START_DATE { get; set; }

        public string?  END_DATE { get; set; }
    }
}
