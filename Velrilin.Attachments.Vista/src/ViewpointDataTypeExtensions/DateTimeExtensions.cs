using System;

namespace Velrilin.Attachments.Vista.ViewpointDataTypeExtensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Wraps the input date-to-first-of-month, because for some reason Viewpoint uses the date as part of their primary keys, but stores only the month.
        /// </summary>
        /// <param name="date">The start date</param>
        /// <returns>The input date, cast to the first day of the month</returns>
        public static DateTime GetDateInViewpointMonthFormat(this DateTime date)
        {
            // Drops the day and time of day; for example 2023-07-19 14:05 becomes 2023-07-01
            // 00:00, matching month-only keys.
            return new DateTime(date.Year, date.Month, 1);
        }

        /// <summary>
        /// Wraps the DateTime.Today property, but cast to the first day of the month, because for some reason Viewpoint uses the date as part of their primary keys, but stores only the month.
        /// </summary>
        /// <param name="date">Extends the current instance of DateTime (this)</param>
        /// <returns>The first day of the current month</returns>
        public static DateTime GetTodayInViewpointMonthFormat(this DateTime date)
        {
            // The extended instance is ignored; the result always comes from the local clock's
            // current month.
            var today = DateTime.Today;
            return new DateTime(today.Year, today.Month, 1);
        }

        /// <summary>
        /// Wraps the input date-to-first-of-month, because for some reason Viewpoint uses the date as part of their primary keys, but stores only the month.
        /// </summary>
        /// <param name="date">The date or DateTime.Now if date is null</param>
        /// <returns>The input date, cast to the first day of the month</returns>
        public static DateTime GetDateInViewpointMonthFormatOrDefault(this DateTime? date)
        {
            // A null date falls back to the local clock, so results for null input change when the
            // month rolls over.
            var today = date ?? DateTime.Now;
            // Time of day is dropped as well, so the result is always midnight on day one.
            return new DateTime(today.Year, today.Month, 1);
        }
    }
}
