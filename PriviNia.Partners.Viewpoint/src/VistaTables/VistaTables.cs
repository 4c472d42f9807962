namespace SqlGenerator.Core
{
    // The Vista tables whose column names the Viewpoint models read through
    // nameof(Core.Job.X), nameof(Core.Firm.X) and nameof(Core.Phase.X). Each property is named
    // after its column and typed as the column holds it.

    /// <summary>
    /// JCJM (job master).
    /// </summary>
    public class Job
    {
        public string SLCompGroup { get; set; }
        public string POCompGroup { get; set; }
        public int? ProjectMgr { get; set; }
        public short? LiabTemplate { get; set; }
        public short? InsTemplate { get; set; }
        public string PRStateCode { get; set; }
        public byte JobStatus { get; set; }
    }

    /// <summary>
    /// PMFM (project firm master).
    /// </summary>
    public class Firm
    {
        public string URL { get; set; }
    }

    /// <summary>
    /// JCPM (phase master).
    /// </summary>
    public class Phase
    {
        public byte PhaseGroup { get; set; }
        public string Description { get; set; }
        public decimal ProjMinPct { get; set; }
        public string Notes { get; set; }
        public long KeyID { get; set; }
    }
}
