/*
 * A time entry extended with the record's sync status information.
 */
using PriviNia.Core.UniApiModels.SyncStatus;

namespace PriviNia.Core.UniApiModels.TimeTracking
{
    public class TimeEntrySingleGetResponse : TimeEntry
    {
        public UniversalSyncInfo SyncInfo { get; set; }
    }
}
