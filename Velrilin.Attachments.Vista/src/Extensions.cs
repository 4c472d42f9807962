/*
 * Holds two helpers. One formats the first day of a date's month at midnight as sortable date-time
 * text. The other returns an enum value's Description attribute text, or the value's name when it
 * has none.
 */
using Velrilin.Core;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Linq;

namespace Velrilin.Attachments.Vista
{
    public static class Extensions
    {
        public static string ToBatchMonthString(this DateTime dateTime)
        {
            // The day is set to 1 and the time to midnight, so every date in a month yields the
            // same string.
            return new DateTime(dateTime.Year, dateTime.Month, 1).ToString("yyyy-MM-ddTHH:mm:ss");
        }

        public static string GetEnumDescription(this Enum value)
        {
            var descriptionAttributes = (DescriptionAttribute[])value
                .GetType()
                .GetField(value.ToString())
                .GetCustomAttributes(typeof(DescriptionAttribute), false);

            return descriptionAttributes != null && descriptionAttributes.Any() ? descriptionAttributes.First().Description : value.ToString();
        }
    }
}
