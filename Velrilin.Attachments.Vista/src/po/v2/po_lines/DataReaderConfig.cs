/*
 * Adds a free-text order-date cutoff to the lookback period settings for item reads.
 */
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.shared.data_reader;

namespace Velrilin.Attachments.Vista.po.v2.po_lines
{
    public class DataReaderConfig : DataReaderLookbackPeriodConfig
    {
        public string OrderDateFilter { get; set; }
    }
}
