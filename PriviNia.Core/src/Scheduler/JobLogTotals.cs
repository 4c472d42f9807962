/*
 * Per-job counts of log entries at each severity: error, warning, info, debug and critical.
 */
using System;

namespace PriviNia.Core.Scheduler
{
    public class JobLogTotals
    {
        public Guid JobId { get; set; }
        public int ErrorLogTotal { get; set; }
        public int WarnLogTotal { get; set; }
        public int InfoLogTotal { get; set; }
        public int DebugLogTotal { get; set; }
        public int CriticalLogTotal { get; set; }
    }
}
