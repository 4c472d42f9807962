/*
 * Adds an optional raw order date cutoff string on top of the lookback period settings.
 */
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.shared.data_reader;

namespace Velrilin.Attachments.Vista.po.v2.po_distributions
{
    public class DataReaderConfig : DataReaderLookbackPeriodConfig
    {
        public string OrderDateFilter { get; set; }
    }
}
