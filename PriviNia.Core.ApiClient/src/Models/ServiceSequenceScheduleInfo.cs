using PriviNia.Core.Scheduler;

namespace PriviNia.Core.ApiClient.Models
{
    /// <summary>
    /// A service sequence schedule as api/ServiceSequenceSchedules lists it.
    /// </summary>
    public class ServiceSequenceScheduleInfo : ServiceSequenceSchedule
    {
    }
}
