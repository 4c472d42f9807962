/*
 * Turns an optional lookback filter into the first day of the month that many months before the
 * current local time, or null when no lookback applies.
 */
using System;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.shared.data_reader.filters;

namespace Velrilin.Attachments.Vista.shared.data_reader
{
    public class DataReaderLookbackPeriodConfig : CacheWriterObjectConfig
    {
        public LookbackPeriod? LookbackPeriodFilter { get; set; }

        public DateTime? GetLookbackStartPeriod()
        {
            if (LookbackPeriodFilter == null || LookbackPeriodFilter == LookbackPeriod.None)
                return null;

            // The enum's numeric value is used as the month count; for example, a value of 3 on 15
            // March gives 15 December of the prior year.
            var monthsBack = DateTime.Now.AddMonths(-(int)LookbackPeriodFilter.Value);

            // Drops the day and time, so that example yields 1 December at midnight.
            return new DateTime(monthsBack.Year, monthsBack.Month, 1);
        }
    }
}
