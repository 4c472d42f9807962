using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Extensions;
using PriviNia.Core.RuleEngine;
using Newtonsoft.Json;

namespace PriviNia.Core.Scheduler
{
    /// <summary>
    /// When and how often a schedule fires. Dates are read in TimeZone, or in local time when it is blank.
    /// </summary>
    public class ServiceSequenceScheduleDateTimeInfo
    {
        public int Id { get; set; }
        [ForeignKey("ServiceSequenceSchedule_Id")]
        public virtual ServiceSequenceSchedule ServiceSequenceSchedule { get; set; }
        public int ServiceSequenceSchedule_Id { get; set; }
        
        public DateTime StartDateTime { get; set; }
        public string TimeZone { get; set; }
        /// <summary>
        /// Zero gives no next run, so the schedule never runs. A negative value is refused in
        /// CanRunOnRequestedDate.
        /// </summary>
        public int Interval { get; set; }
        public IntervalType IntervalType { get; set; }
        public bool Active { get; set; }

        public TimeZoneInfo GetTimeZone()
        {
            if (string.IsNullOrWhiteSpace(TimeZone)) { return null; }

            return TimeZoneInfo.FindSystemTimeZoneById(TimeZone);
        }

        /// <summary>
        /// The first slot at or after fromDate. For example, start 08:00 every 2 hours from 11:30
        /// gives 12:00.
        /// </summary>
        private DateTime? GetNextRunDate(DateTime fromDate)
        {
            if (Interval <= 0) { return null; }
            return GetRunDates(d => d >= fromDate).Cast<DateTime?>().FirstOrDefault();
        }

        /// <summary>
        /// The last slot at or before fromDate. From 11:30 the example above gives 10:00. It stops
        /// at the first later slot, or the search would never end.
        /// </summary>
        private DateTime? GetPreviousRunDate(DateTime fromDate)
        {
            if (Interval <= 0) { return null; }
            return GetRunDates(d => d <= fromDate, true).LastOrDefault();
        }

        /// <summary>
        /// True when the requested time may run. The check refuses it if an actual run already
        /// happened between the last scheduled slot and the request, so a slot cannot run twice.
        /// </summary>
        public bool CanRunOnRequestedDate(
            DateTime? lastActualRunDate, //DateTime of last ACTUAL job run, converted to schedule's timezone
            TimeZoneInfo lastActualRunDateTimeZone, //Timezone of last job run as applicable to the scheduler
            DateTime requestedRunDate, //DateTime of job run date with schedule start DateTime as the baseline
            TimeZoneInfo requestedRunTimeZone) //Timezone of requested job
        {
            var scheduleTimeZone = GetTimeZone() ?? TimeZoneInfo.Local;
            // All comparisons below are done in the schedule's own time zone.
            var scheduleRunDateTime = TimeZoneInfo.ConvertTime(requestedRunDate, requestedRunTimeZone, scheduleTimeZone);

            if (Interval < 0) { return false; }

            var previousRunDate = GetPreviousRunDate(scheduleRunDateTime);
            var nextRunDate = GetNextRunDate(scheduleRunDateTime);

            // A schedule with no slot left at or after the request, such as a past Once, never
            // runs again.
            if (!nextRunDate.HasValue) { return false; }

            if (previousRunDate.HasValue)
            {
                if (lastActualRunDate.HasValue)
                {
                    var lastActualRunDateTime = TimeZoneInfo.ConvertTime(lastActualRunDate.Value, lastActualRunDateTimeZone,
                        scheduleTimeZone);

                    if (lastActualRunDateTime.IsBetween(previousRunDate.Value, scheduleRunDateTime))
                    {
                        return false;
                    }
                }
                else
                {
                    // With no run history, a request before StartDateTime is refused.
                    if (scheduleRunDateTime < StartDateTime)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <param name="breakOnPredicateFail">Ends the search when the predicate test fails. Otherwise, the search will continue to the infinity.
        /// In conditions where the predicate condition is not based on the position in the collection, you don't need to set this to true.
        /// If your predicate is based on the collection position, you will likely need to set this flag to avoid a potential recursion.
        /// A good example of this position based predicate behavior is if you are querying for the previous schedule runtime in the
        /// collection. The previous runtime would be the lastDate from the collection if the requested time is the first time.
        /// If you set this to false, you will recusse to the infinity because you are always finding the same start date.
        /// </param>
        private IEnumerable<DateTime> GetRunDates(Func<DateTime, bool> predicate = null, bool breakOnPredicateFail = false)
        {
            // Yields slots from StartDateTime onward, forever unless Once or breakOnPredicateFail
            // ends it.
            var start = StartDateTime;

            //always yield the start date unless a predicate exists and fails
            if (predicate == null || predicate(start))
            {
                yield return start;
            }

            while (true)
            {
                switch (IntervalType)
                {
                    case IntervalType.Day:
                        start = start.AddDays(Interval);
                        break;
                    case IntervalType.Hour:
                        start = start.AddHours(Interval);
                        break;
                    case IntervalType.Minute:
                        start = start.AddMinutes(Interval);
                        break;
                    // AddMonths clamps to month end. For example, Jan 31 plus one month is Feb 28,
                    // and the following slots stay on the 28th.
                    case IntervalType.Month:
                        start = start.AddMonths(Interval);
                        break;
                    // Once yields only the start date.
                    case IntervalType.Once:
                        yield break; //only once!
                    case IntervalType.Second:
                        start = start.AddSeconds(Interval);
                        break;
                    case IntervalType.Year:
                        start = start.AddYears(Interval);
                        break;
                }

                // Slots that fail the predicate are skipped without stopping, unless
                // breakOnPredicateFail is set.
                if (predicate == null || predicate(start))
                {
                    yield return start;
                }
                else if (!predicate(start) & breakOnPredicateFail)
                {
                    yield break;
                }
            }
        }
    }
}
