/*
 * Identifies one job phase cache record by company, job, phase and cost type.
 */
using Velrilin.Attachments.Spectrum.Shared.refresh_cache;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.job_phases._Model
{
    public class JobPhasesKey : IRefreshCacheKey
    {
        public string Company_Code { get; set; }
        public string Job_Number { get; set; }
        public string Phase_Code { get; set; }
        public string Cost_Type { get; set; }
    }
}
