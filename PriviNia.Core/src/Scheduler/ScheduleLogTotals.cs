/*
 * The same per-severity log counts as JobLogTotals, keyed by a job id: error, warning, info, debug
 * and critical.
 */
using System;

namespace PriviNia.Core.Scheduler
{
    public class ScheduleLogTotals
    {
        public Guid JobId { get; set; }
        public int ErrorLogTotal { get; set; }
        public int WarnLogTotal { get; set; }
        public int InfoLogTotal { get; set; }
        public int DebugLogTotal { get; set; }
        public int CriticalLogTotal { get; set; }
    }
}
