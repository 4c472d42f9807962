/*
 * Adds PREndDateFilter, a date string that limits which pay periods are read.
 */
namespace Velrilin.Attachments.Vista.pr.v2.pay_periods
{
    public class DataReaderConfig : PriviNia.Core.SystemInterface.CacheWriterObjectConfig
    {
        public string PREndDateFilter { get; set; }
    }
}
