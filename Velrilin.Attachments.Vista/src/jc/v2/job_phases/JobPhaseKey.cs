/*
 * Holds the fields that identify one job phase; the add handler passes it as the filter when
 * reading a new job phase back.
 */
namespace Velrilin.Attachments.Vista.jc.v2.job_phases
{
    public class JobPhaseKey
    {
        public long? KeyID { get; set; }
        public int? JCCo { get; set; }
        public string Job { get; set; }
        public int PhaseGroup { get; set; }
        public string Phase { get; set; }
    }
}
